/*
 * Builds an all-time league table from cached games whose matchday date lies between Von and Bis,
 * using the result service, and exposes it as Tabelle. A background task recomputes the table at
 * construction, on each change of Von or Bis, on every cache Updated event and when ShowResults
 * runs. Selecting a row navigates to the club view and publishes that club with its latest season.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.UI.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation.Regions;

namespace History.ViewModels;

public class HistoryViewModel : BindableBase
{
    private ICache _cache;
    private IErgebnisService _ergebnisService;
    private readonly IEventAggregator _eventAggregator;
    private readonly IRegionManager _regionManager;

    /// <summary>
    /// Initial inclusive lower bound of the date filter, including its time of day.
    /// </summary>
    private DateTime _von = new(1963, 8, 24);

    private IEnumerable<TabellenstandViewItem> _tabelle;
    public IEnumerable<TabellenstandViewItem> Tabelle
    {
        get => _tabelle;
        set => SetProperty(ref _tabelle, value);
    }

    private bool _isInitialized;
    public bool IsInitialized
    {
        get => _isInitialized;
        set => SetProperty(ref _isInitialized, value);
    }

    /// <summary>
    /// Each read of this property builds a new command. Navigation is requested first, then the
    /// club is published with its season of highest EndYear; First throws if the cache returns no
    /// season for that club.
    /// </summary>
    public ICommand SelectVereinCommand
        => new DelegateCommand<TabellenstandViewItem>(viewItem =>
        {
            _regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ClubView", UriKind.Relative));

            _eventAggregator.GetEvent<PubSubEvent<ClubArgs>>().Publish(new ClubArgs(
                viewItem.Tabellenstand.Verein,
                _cache.GetSaisonsByClub(viewItem.Tabellenstand.Verein, true)
                    .OrderByDescending(x => x.EndYear)
                    .First()));
        });

    /// <summary>
    /// Reloads the table using the current focus flags, which raise no change notification and so
    /// trigger no reload themselves; unlike the Von and Bis setters, this path leaves IsInitialized
    /// untouched.
    /// </summary>
    public ICommand ShowResults
        => new DelegateCommand(() =>
        {
            DispatcherHelper.InvokeOrExecuteAction(() => Task.Run(async () =>
            {
                return Tabelle = await GetHistoryTabelle();
            }));
        });

    public DateTime Von
    {
        get => _von;
        set
        {
            // SetProperty returns false for an unchanged value, so assigning the same date skips
            // the reload. ContinueWith runs once the load ends, whether it succeeded or faulted,
            // and then sets IsInitialized.
            if (SetProperty(ref _von, value))
            {
                DispatcherHelper.InvokeOrExecuteAction(() => Task.Run(async () =>
                    {
                        return Tabelle = await GetHistoryTabelle();
                    })
                    .ContinueWith(x => IsInitialized = true));
            }
        }
    }
    private DateTime _bis;
    public DateTime Bis
    {
        get => _bis;
        set
        {
            if (SetProperty(ref _bis, value))
            {
                DispatcherHelper.InvokeOrExecuteAction(() => Task.Run(async () =>
                    {
                        return Tabelle = await GetHistoryTabelle();
                    })
                    .ContinueWith(x => IsInitialized = true));
            }
        }
    }

    public bool ShowGesamtResults { get; set; } = true;
    public bool ShowHomeResults { get; set; }
    public bool ShowGuestResults { get; set; }

    public HistoryViewModel(
        ICache cache,
        IErgebnisService ergebnisService,
        IEventAggregator eventAggregator,
        IRegionManager regionManager)
    {
        _cache = cache;
        _ergebnisService = ergebnisService;
        _eventAggregator = eventAggregator;
        _regionManager = regionManager;

        // Writes the field directly, so the Bis setter's reload does not fire here; the load below
        // covers it.
        SetBisDate();

        _cache.Updated += (s, a) => DispatcherHelper.InvokeOrExecuteAction(() => Task.Run(async () =>
            {
                return Tabelle = await GetHistoryTabelle();
            })
        );

        DispatcherHelper.InvokeOrExecuteAction(() => Task.Run(async () =>
            {
                return Tabelle = await GetHistoryTabelle();
            })
            .ContinueWith(x => IsInitialized = true));
    }

    private void SetBisDate()
    {
        var now = DateTime.Now;
        // Any time today becomes 23:59:59 of today.
        _bis = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
    }

    public async Task<IEnumerable<TabellenstandViewItem>> GetHistoryTabelle()
    {
        // Gesamt wins when its flag is set, Heim comes next; any other combination, including all
        // flags false, yields Auswaerts.
        var spielfokus = ShowGesamtResults ? SpielFokus.Gesamt : ShowHomeResults ? SpielFokus.Heim : SpielFokus.Auswaerts;
        // Von is inclusive with its time of day, while the upper cutoff is midnight after Bis, so
        // the whole Bis day counts whatever its time part.
        var spiele = _cache.Spiele.Where(spiel => spiel.SpieltagEntity.Datum >= Von && spiel.SpieltagEntity.Datum < Bis.Date.AddDays(1));
        var items = await _ergebnisService.GetTabelle(spiele, spielfokus, HistorienFokus.InsgesamtHistory);

        // Select is deferred, so each enumeration of Tabelle creates fresh view items.
        return items.Select(item => new TabellenstandViewItem(item));
    }
}
