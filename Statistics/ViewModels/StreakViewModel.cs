/*
 * Holds twelve Streak values for display, each behind a property whose setter goes through Prism's
 * SetProperty, which raises PropertyChanged only when the new value differs from the stored one.
 * SetSingleVereinStreak fills all twelve with one instance. SelectSpielCommand turns a chosen game
 * item into a navigation to the comparison view plus a published ComparisonData event built from
 * that game and its season.
 */
using Bundesliga.Interfaces.Payloads;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure.Domain;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation.Regions;
using System;
using System.Windows.Input;

namespace Statistics.ViewModels;

public class StreakViewModel : BindableBase
{
    /// <summary>
    /// Used only by SelectSpielCommand to publish the selected game; assigned once in the
    /// constructor.
    /// </summary>
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Used only by SelectSpielCommand to switch MainContentRegion to ComparisonView.
    /// </summary>
    private readonly IRegionManager _regionManager;
    /// <summary>
    /// Backing fields for the twelve properties below; each is written through SetProperty so bound
    /// views get notified.
    /// </summary>
    private Streak _positivGesamtStreak;
    private Streak _positivHeimStreak;
    private Streak _positivGastStreak;
    private Streak _siegStreak;
    private Streak _heimSiegStreak;
    private Streak _gastSiegStreak;
    private Streak _negativGesamtStreak;
    private Streak _negativHeimStreak;
    private Streak _negativGastStreak;
    private Streak _niederlagenStreak;
    private Streak _heimNiederlagenStreak;
    private Streak _gastNiederlagenStreak;

    public Streak PositivGesamtStreak { get => _positivGesamtStreak; set => SetProperty(ref _positivGesamtStreak, value); }
    public Streak PositivHeimStreak { get => _positivHeimStreak; set => SetProperty(ref _positivHeimStreak, value); }
    public Streak PositivGastStreak { get => _positivGastStreak; set => SetProperty(ref _positivGastStreak, value); }

    public Streak SiegStreak { get => _siegStreak; set => SetProperty(ref _siegStreak, value); }
    public Streak HeimSiegStreak { get => _heimSiegStreak; set => SetProperty(ref _heimSiegStreak, value); }
    public Streak GastSiegStreak { get => _gastSiegStreak; set => SetProperty(ref _gastSiegStreak, value); }
    public Streak NegativGesamtStreak { get => _negativGesamtStreak; set => SetProperty(ref _negativGesamtStreak, value); }
    public Streak NegativHeimStreak { get => _negativHeimStreak; set => SetProperty(ref _negativHeimStreak, value); }
    public Streak NegativGastStreak { get => _negativGastStreak; set => SetProperty(ref _negativGastStreak, value); }

    public Streak NiederlagenStreak { get => _niederlagenStreak; set => SetProperty(ref _niederlagenStreak, value); }
    public Streak HeimNiederlagenStreak { get => _heimNiederlagenStreak; set => SetProperty(ref _heimNiederlagenStreak, value); }
    public Streak GastNiederlagenStreak { get => _gastNiederlagenStreak; set => SetProperty(ref _gastNiederlagenStreak, value); }

    /// <summary>
    /// The getter builds a new DelegateCommand on every read, and no CanExecute delegate is given,
    /// so the command is always enabled.
    /// </summary>
    public ICommand SelectSpielCommand => new DelegateCommand<Infrastructure.Domain.SpielViewItem>((e) => 
    {
        // The region request comes first and the comparison data is published after it; the
        // payload pairs the game with the season read from the game's own SaisonEntity.
        _regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ComparisonView", UriKind.Relative));
        _eventAggregator.GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(e.Spiel, e.Spiel.SaisonEntity));
    });

    public StreakViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
    {
        _eventAggregator = eventAggregator;
        _regionManager = regionManager;
    }

    /// <summary>
    /// Every property receives the same reference, so all twelve bindings show one Streak; passing
    /// null clears them all, and each setter notifies only if its value changed.
    /// </summary>
    public void SetSingleVereinStreak(Streak streak)
    {
        PositivGesamtStreak = streak;
        PositivHeimStreak = streak;
        PositivGastStreak = streak;
        SiegStreak = streak;
        HeimSiegStreak = streak;
        GastSiegStreak = streak;
        NegativGesamtStreak = streak;
        NegativHeimStreak = streak;
        NegativGastStreak = streak;
        NiederlagenStreak = streak;
        HeimNiederlagenStreak = streak;
        GastNiederlagenStreak = streak;
    }
}
