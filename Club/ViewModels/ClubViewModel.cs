/*
 * Presents one Verein's history: its final rank in each cached Saison as an OxyPlot line chart,
 * the games of a chosen Saison, and the first three entries of four sorted result lists. Changing
 * Verein reloads its Saisons and selects the one with the latest EndYear. Changing Verein or
 * Saison runs Setup, which fills the ranks, matches, result lists and plot model in that order. A
 * ClubArgs event can switch both from elsewhere, and selecting a game navigates to ComparisonView
 * and publishes that game.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Payloads;
using Bundesliga.Interfaces.Services;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.Domain;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Commands;
using Prism.Events;
using ExtensionsImageProvider = Bundesliga.Wpf.Infrastructure.Extensions.ImageProvider;
using Prism.Mvvm;
using Prism.Navigation.Regions;
using Infrastructure.Domain;
using Bundesliga.Interfaces.Types;
using OxyPlot.Annotations;

namespace Club.ViewModels;

public class ClubViewModel : BindableBase
{
    #region Attributes

    private readonly ICache _cache;
    private readonly IErgebnisService _ergebnisService;
    private readonly IEventAggregator _eventAggregator;

    private readonly IRegionManager _regionManager;

    private Verein? _verein;
    private Saison? _saison;
    private IEnumerable<Saison>? _saisons;
    private IEnumerable<SpielViewItem>? _saisonMatches;

    private IEnumerable<SpielViewItem>? _sortedMaxResultsGast;
    private IEnumerable<SpielViewItem>? _sortedMaxResultsHeim;
    private IEnumerable<SpielViewItem>? _sortedMinResultsGast;
    private IEnumerable<SpielViewItem>? _sortedMinResultsHeim;

    private PlotModel? _clubPlotModel;

    #endregion

    #region Properties

    public IEnumerable<Verein> Vereine => _cache.Vereine;

    public Verein? Verein
    {
        get => _verein;
        set
        {
            // SetProperty returns false when the same Verein is assigned again, so nothing reloads
            // in that case.
            if (SetProperty(ref _verein, value))
            {
                RaisePropertyChanged(nameof(Wappen));

                DispatcherHelper.InvokeOrExecuteAction(async () =>
                {
                    Saisons = _cache.GetSaisonsByClub(Verein!, true);
                    // First throws when GetSaisonsByClub returns no Saison for this Verein.
                    Saison = Saisons.OrderByDescending(x => x.EndYear).First();

                    await Setup();
                });
            }
        }
    }

    /// <summary>
    /// Null while no Verein is set; otherwise reads the Big logo stored under Verein.Id in
    /// VereinsWappen.Logos, which is why the Verein setter raises this property.
    /// </summary>
    public System.Windows.Media.ImageSource? Wappen => Verein != null ? ExtensionsImageProvider.ToImageSource(VereinsWappen.Logos[Verein.Id].Big) : default;

    public Saison? Saison
    {
        get => _saison;
        set
        {
            if (SetProperty(ref _saison, value))
            {
                // Reruns all of Setup, although only the match list depends on the chosen Saison;
                // ranks and result lists depend on Verein alone.
                DispatcherHelper.InvokeOrExecuteAction(Setup);
            }
        }
    }

    public IEnumerable<Saison> Saisons
    {
        // The null-forgiving read covers the time before the Verein setter first loads _saisons.
        get => _saisons!;
        set => SetProperty(ref _saisons, value);
    }

    /// <summary>
    /// One past the latest Saison's EndYear, used as the right end of the year axis; a latest
    /// EndYear of 2024 gives an axis ending at 2025.
    /// </summary>
    public int MaxSaisonEndYear => _cache.GetMaxSaison().EndYear + 1;

    /// <summary>
    /// Filter passed to each GetSaisonSpiele call for the match list; ShowResults reapplies it
    /// after it changes.
    /// </summary>
    public SpielFilterBaseArgs SpielFilterBaseArgs { get; } = new();

    public ObservableCollection<SaisonEndstand> Platzierungen { get; }

    /// <summary>
    /// Holds at most one entry: the Verein's rank in the latest Saison while that Saison is not
    /// complete.
    /// </summary>
    public ObservableCollection<SaisonEndstand> AktuellePlatzierung { get; }

    public IEnumerable<SpielViewItem>? SaisonMatches
    {
        get => _saisonMatches;
        set => SetProperty(ref _saisonMatches, value);
    }

    public IEnumerable<SpielViewItem>? SortedMaxResultsGast
    {
        get => _sortedMaxResultsGast;
        set => SetProperty(ref _sortedMaxResultsGast, value);
    }

    public IEnumerable<SpielViewItem>? SortedMaxResultsHeim
    {
        get => _sortedMaxResultsHeim;
        set => SetProperty(ref _sortedMaxResultsHeim, value);
    }

    public IEnumerable<SpielViewItem>? SortedMinResultsGast
    {
        get => _sortedMinResultsGast;
        set => SetProperty(ref _sortedMinResultsGast, value);
    }

    public IEnumerable<SpielViewItem>? SortedMinResultsHeim
    {
        get => _sortedMinResultsHeim;
        set => SetProperty(ref _sortedMinResultsHeim, value);
    }

    public PlotModel? ClubPlotModel
    {
        get => _clubPlotModel;
        set => SetProperty(ref _clubPlotModel, value);
    }

    #endregion

    #region Commands & Functions

    /// <summary>
    /// Each read builds a new DelegateCommand; executing it rebuilds SaisonMatches from the current
    /// Saison, Verein and SpielFilterBaseArgs.
    /// </summary>
    public ICommand ShowResults
    {
        get
        {
            return new DelegateCommand(() =>
            {
                DispatcherHelper.InvokeOrExecuteAction(() =>
                {
                    return SaisonMatches =
                        from spiel in _cache.GetSaisonSpiele(Saison!, Verein, true, SpielFilterBaseArgs)
                        select new SpielViewItem(spiel);
                });
            });
        }
    }

    public ICommand SelectSpielCommand
    {
        get
        {
            return new DelegateCommand<SpielViewItem>((SpielViewItem e) =>
            {
                // Navigation is requested before the ComparisonData payload is published;
                // SaisonEntity is assumed to be set on the selected Spiel.
                _regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ComparisonView", UriKind.Relative));

                _eventAggregator.GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(e.Spiel, e.Spiel.SaisonEntity!));
            });
        }
    }

    #endregion

    #region Construction

    public ClubViewModel(ICache cache, IErgebnisService ergebnisService, IEventAggregator eventAggregator, IRegionManager regionManager)
    {
        _cache = cache;
        _ergebnisService = ergebnisService;
        _eventAggregator = eventAggregator;
        _regionManager = regionManager;

        // Both collections are created once and afterwards only cleared and refilled, so the plot
        // series whose ItemsSource points at them keep their data source across Setup runs.
        Platzierungen = [];
        AktuellePlatzierung = [];

        // Assigns Verein before Saison; each setter starts its own reload when its value changes.
        _eventAggregator.GetEvent<PubSubEvent<ClubArgs>>().Subscribe((ClubArgs args) =>
        {
            Verein = args.Verein;
            Saison = args.Saison;
        });

        // Single throws unless exactly one cached Verein has this Name.
        Verein = Vereine.Single(v => v.Name.Equals("FC Bayern München"));
    }

    private async Task Setup()
    {
        // Ranks are filled before SetupPlotModel builds series over Platzierungen and
        // AktuellePlatzierung.
        await SetupRanks(_cache.Saisons);

        SaisonMatches =
            from spiel in _cache.GetSaisonSpiele(Saison!, Verein, true, SpielFilterBaseArgs)
            select new SpielViewItem(spiel);

        await SetupMaxResults();
        await SetupPlotModel();

        // ClubPlotModel is non-null because SetupPlotModel just assigned it; InvalidatePlot(true)
        // makes OxyPlot re-read the series data.
        ClubPlotModel!.InvalidatePlot(true);
    }

    private Task SetupPlotModel()
    {
        ClubPlotModel = new PlotModel { PlotType = PlotType.XY, PlotAreaBorderThickness = new OxyThickness(0, 0, 0, 0) };
        var labelColor = OxyColors.DarkSlateGray;

        // StartPosition 1 and EndPosition 0 reverse the rank axis so rank 1 is drawn at the top;
        // the fixed range 0.1 to 21 keeps the scale independent of the data.
        ClubPlotModel.Axes.Add(new LinearAxis { Maximum = 21, Minimum = 0.1, Position = AxisPosition.Left, AxislineStyle = LineStyle.Solid, TextColor = labelColor, TicklineColor = labelColor, AxislineColor = labelColor, TickStyle = TickStyle.Outside, StartPosition = 1, EndPosition = 0, MajorGridlineStyle = LineStyle.Dot, MinorGridlineStyle = LineStyle.Dot });
        ClubPlotModel.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Minimum = 1963, Maximum = MaxSaisonEndYear, AxislineStyle = LineStyle.Solid, TextColor = labelColor, TicklineColor = labelColor, AxislineColor = labelColor });

        #region Platzierung historisch

        // DataFieldX and DataFieldY name the SaisonEndstand properties OxyPlot reads: Saison as
        // the year, Rang as the rank.
        ClubPlotModel.Series.Add(new LineSeries()
        {
            ItemsSource = Platzierungen,
            DataFieldX = "Saison",
            DataFieldY = "Rang",
            Color = OxyColors.Crimson,
            MarkerStrokeThickness = 5,
            StrokeThickness = 2,
            MarkerSize = 3,
            MarkerType = OxyPlot.MarkerType.Circle,
            MarkerFill = OxyColors.Crimson
        });
        #endregion

        #region Platzierung Verzug

        // Same fields as the historic line, but with a larger yellow-filled marker; added second,
        // so it is drawn over that line.
        ClubPlotModel.Series.Add(new LineSeries()
        {
            ItemsSource = AktuellePlatzierung,
            DataFieldX = "Saison",
            DataFieldY = "Rang",
            Color = OxyColors.Crimson,
            MarkerStrokeThickness = 2,
            MarkerStroke = OxyColors.Crimson,
            StrokeThickness = 2,
            LineStyle = LineStyle.Automatic,
            MarkerType = OxyPlot.MarkerType.Circle,
            MarkerSize = 7,
            MarkerFill = OxyColors.Yellow
        });
        #endregion

        // The work is synchronous; returning a Task lets Setup await it like the other steps.
        return Task.FromResult(ClubPlotModel);
    }

    private async Task SetupRanks(IEnumerable<Saison> allSeasons)
    {
        var platzierungen = new List<SaisonEndstand>();

        // Covers each cached Saison, not only this Verein's; a null result from CalculateRank is
        // still wrapped into a SaisonEndstand.
        foreach (var saison in allSeasons)
        {
            var tabellenstand = await CalculateRank(saison);

            platzierungen.Add(new SaisonEndstand(tabellenstand!, saison));
        }

        Platzierungen.Clear();
        // Orders by SaisonEndstand.Saison, the same value compared with EndYear below, so the line
        // runs left to right by year.
        Platzierungen.AddRange(platzierungen.OrderBy(x => x.Saison));

        AktuellePlatzierung.Clear();

        var endYearMaxSaison = _cache.GetMaxSaison().EndYear;
        // SingleOrDefault throws if two entries share the latest EndYear and yields null only when
        // none has it.
        var aktuellePlatzierung = Platzierungen.SingleOrDefault(x => x.Saison == endYearMaxSaison);

        // IsMaxSaisonComplete decides whether the marker appears; once the latest Saison is
        // complete AktuellePlatzierung stays empty.
        if (aktuellePlatzierung != null && !_cache.IsMaxSaisonComplete())
        {
            AktuellePlatzierung.Add(aktuellePlatzierung);
        }

        RaisePropertyChanged(nameof(Platzierungen));
    }

    private async Task<Tabellenstand?> CalculateRank(Saison saison)
    {
        var tabellenstand = default(Tabellenstand);

        // Materialized once, because it is scanned by Any and then passed to GetTabelle.
        var array = _cache.GetSaisonSpiele(saison).ToArray();

        // The table is computed only when the Verein played this Saison as HeimVerein or
        // GastVerein; otherwise the result stays null, as it does when the table has no row for
        // its Id.
        if (array.Any(spiel => spiel.HeimVerein == Verein!.Id || spiel.GastVerein == Verein!.Id))
        {
            var tabelle = await _ergebnisService.GetTabelle(array, SpielFokus.Alle, HistorienFokus.Heutigen);
            
            var tabellenStand = tabelle.SingleOrDefault(t => t.Verein.Id == Verein!.Id);

            if (tabellenStand != null) tabellenstand = tabellenStand;
        }

        return tabellenstand;
    }
    
    private async Task SetupMaxResults()
    {
        // ToList fixes the game list once; heimSpiele and gastSpiele are lazy filters over it,
        // each enumerated by two GetSortedResults calls.
        var vereinSpieleList = _cache.GetAllSpieleOfVerein(Verein!, true).ToList();

        var heimSpiele = vereinSpieleList.Where(spiel => spiel.HeimVerein == Verein!.Id);
        var gastSpiele = vereinSpieleList.Where(spiel => spiel.GastVerein == Verein!.Id);

        // The same games are sorted with opposite SpielFokus: home games by Heim give
        // SortedMaxResultsHeim and by Gast give SortedMinResultsHeim; away games mirror this.
        var sortedMaxResultsHeim = await _ergebnisService.GetSortedResults(heimSpiele, SpielFokus.Heim);

        // Take(3) keeps the first three; the query is deferred, so new SpielViewItem objects are
        // created each time it is enumerated.
        SortedMaxResultsHeim = from x in sortedMaxResultsHeim.Take(3) select new SpielViewItem(x);

        var sortedMaxResultsGast = await _ergebnisService.GetSortedResults(gastSpiele, SpielFokus.Gast);
        SortedMaxResultsGast = from x in sortedMaxResultsGast.Take(3) select new SpielViewItem(x);

        var sortedMinResultsHeim = await _ergebnisService.GetSortedResults(heimSpiele, SpielFokus.Gast);
        SortedMinResultsHeim = from x in sortedMinResultsHeim.Take(3) select new SpielViewItem(x);

        var sortedMinResultsGast = await _ergebnisService.GetSortedResults(gastSpiele, SpielFokus.Heim);
        SortedMinResultsGast = from x in sortedMinResultsGast.Take(3) select new SpielViewItem(x);
    }
    #endregion
}
