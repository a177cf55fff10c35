/*
 * Drives the status bar: a progress indicator follows the update service's start and finish
 * events, while the news line shows a random item from the repository's latest list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Bundesliga.Interfaces.Services;
using Bundesliga.Services.NewsService;
using Bundesliga.Windows.Shared;
using Prism.Commands;
using Prism.Mvvm;

namespace StatusBar.ViewModels;

public class StatusBarViewModel : BindableBase
{
    private bool _progressBarVisible;
    private NewsItem _bundesligaInfo;

    public bool ProgressBarVisible
    {
        get => _progressBarVisible;
        set => SetProperty(ref _progressBarVisible, value);
    }

    public NewsItem BundesligaInfo
    {
        get => _bundesligaInfo;
        set => SetProperty(ref _bundesligaInfo, value);
    }


    /// <summary>
    /// Each read builds a new command that runs the link action of the item shown at that moment;
    /// the loading placeholder's action does nothing.
    /// </summary>
    public ICommand OpenNewsItemLink => new DelegateCommand(() => BundesligaInfo.ActionLink.Invoke());

    private IEnumerable<NewsItem> _newsItems;

    private readonly Random _random = Random.Shared;
    private Timer _timer;

    public StatusBarViewModel(INewsRepository newsRepository, IUpdateService updateService, ICache cache)
    {
        updateService.UpdateStarted += (s, e) => { ProgressBarVisible = true; };
        updateService.UpdateFinished += (s, e) => { ProgressBarVisible = false; };

        BundesligaInfo = new NewsItem("Lade aktuelle Bundesliga Infos...", () => { }, "Bundesliga Infos werden geladen...");

        newsRepository.NewsUpdateHandler += (s, e) => { _newsItems = e; };

        // After a cache refresh the repository is set up again, then a new item is picked at once
        // rather than on the next tick.
        cache.Updated += (s, e) => { Task.Run(async () => await newsRepository.Setup().ContinueWith(x => ChangeNewsItem(this))); };

        // Fires immediately, then every 30 seconds; until a news list arrives, ticks keep the
        // placeholder.
        _timer = new Timer(ChangeNewsItem, null, TimeSpan.Zero, TimeSpan.FromSeconds(30));
    }

    private void ChangeNewsItem(object state)
    {
        var newsItems = _newsItems;
        if (newsItems != null && newsItems.Count() > 0)
        {
            // The upper bound is exclusive, so with 5 items the index is 0 to 4.
            BundesligaInfo = newsItems.ElementAt(_random.Next(0, newsItems.Count()));
        }
    }
}
