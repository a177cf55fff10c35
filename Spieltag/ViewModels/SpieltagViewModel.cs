using System.Windows.Input;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Wpf.Infrastructure.Services;
using Bundesliga.Wpf.Infrastructure.UI.ViewModels;
using Infrastructure.Domain;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Spieltag.ViewModels;

/// <summary>
/// Spiele eines Spieltags und die Tabelle bis zu ihm
/// </summary>
public class SpieltagViewModel : BindableBase
{
    private readonly ISpieltagService _spieltagService;
    private Saison? _saison;
    private int _spieltagNummer;
    private IEnumerable<SpielViewItem>? _spiele;
    private IEnumerable<TabellenstandViewItem>? _tabelle;

    public Saison? Saison
    {
        get => _saison;
        private set
        {
            SetProperty(ref _saison, value);
            RaisePropertyChanged(nameof(SpieltagNummern));
        }
    }

    public IEnumerable<int> SpieltagNummern => Saison?.Spieltage.Select(spieltag => spieltag.Nummer).Distinct().Order() ?? Enumerable.Empty<int>();

    public int SpieltagNummer
    {
        get => _spieltagNummer;
        set
        {
            if (SetProperty(ref _spieltagNummer, value))
            {
                _ = Setup();
            }
        }
    }

    public SpielFilterArgs SpielFilterArgs { get; } = new();

    public ICommand ShowResults => new DelegateCommand(() => _ = Setup());

    public IEnumerable<SpielViewItem>? Spiele
    {
        get => _spiele;
        private set => SetProperty(ref _spiele, value);
    }

    public IEnumerable<TabellenstandViewItem>? Tabelle
    {
        get => _tabelle;
        private set => SetProperty(ref _tabelle, value);
    }

    public SpieltagViewModel(ISpieltagService spieltagService, IEventAggregator eventAggregator)
    {
        _spieltagService = spieltagService;

        eventAggregator.GetEvent<PubSubEvent<SpieltagViewEventArgs>>().Subscribe(args =>
        {
            Saison = args.Saison;
            // ohne Vorgabe der letzte Spieltag mit einem beendeten Spiel
            _spieltagNummer = args.FocusedSpieltagNummer
                ?? args.Saison.Spiele.Where(spiel => spiel.IsCompleted).Select(spiel => spiel.SpieltagEntity.Nummer).DefaultIfEmpty(1).Max();
            RaisePropertyChanged(nameof(SpieltagNummer));
            _ = Setup();
        });
    }

    private async Task Setup()
    {
        if (Saison is null)
        {
            return;
        }

        Spiele = _spieltagService.GetSpieltagSpieleByNumber(Saison, SpieltagNummer).ToList();
        Tabelle = (await _spieltagService.GetSpieltagTabelleByNumber(Saison, SpieltagNummer, SpielFilterArgs)).ToList();
    }
}
