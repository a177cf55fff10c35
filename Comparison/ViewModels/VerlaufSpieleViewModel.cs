/*
 * Shows one club's results over a season as three trend charts (all, home and away games) and as a
 * line chart of its league place after each matchday. Setting Verein loads the club's seasons and
 * selects the last one returned. The Saison setter then loads that season's completed games, and
 * the Spiele setter rebuilds the trend charts at once and queues the place history as a background
 * task. The four OxyPlot models are built once in the constructor and bound to observable
 * collections, so later updates only refill those collections and redraw the plots. Two commands
 * either raise SetAlleVereine or navigate to the matchday view with the current season.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure.Domain;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation.Regions;

namespace Comparison.ViewModels
{
    public class VerlaufSpieleViewModel : BindableBase
    {
        #region fields

        /// <summary>
        /// Format strings with three placeholders; SetupTrend passes them to ChartWorker, whose
        /// result becomes the chart titles.
        /// </summary>
        private const string TitelHeimGastTemplate = "Gesamtbilanz ({0}-{1}-{2})";
        private const string TitelHeimTemplate = "Heimbilanz ({0}-{1}-{2})";
        private const string TitelGastTemplate = "Auswärtsbilanz ({0}-{1}-{2})";

        private ICache _cache;
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;
        private IEnumerable<Spiel> _spiele;
        private Saison _saison;
        private IEnumerable<Saison> _saisons;
        private Verein _verein;
        private bool _isAlleTeams;
        private string _titelHeimGast;
        private string _titelHeim;
        private string _titelGast;
        private PlotModel _plotModelPlatzierungsVerlauf;
        private readonly IErgebnisService _ergebnisService;
        private int _maxPlatzierung;
        private int _maxSpieltag;
        /// <summary>
        /// Starts as a completed task so the first ContinueWith in the Spiele setter runs right
        /// away; each later run is chained onto the one before.
        /// </summary>
        private Task _platzierungsverlauf = Task.CompletedTask;

        public event Action<bool> SetAlleVereine;

        #endregion

        #region properties

        /// <summary>
        /// Data source of the place-history line series; SetupPlatzierungsverlauf clears and
        /// refills it, and the series reads it through ItemsSource.
        /// </summary>
        public ObservableCollection<Platzierung> Platzierungen { get; } = [];

        public int MaxPlatzierung
        {
            get => this._maxPlatzierung;
            set => this.SetProperty(ref this._maxPlatzierung, value);
        }

        public int MaxSpieltag
        {
            get => this._maxSpieltag;
            set => this.SetProperty(ref this._maxSpieltag, value);
        }

        public PlotModel PlotModelPlatzierungsVerlauf
        {
            get => this._plotModelPlatzierungsVerlauf;
            set => this.SetProperty(ref this._plotModelPlatzierungsVerlauf, value);
        }

        public string TitelHeim
        {
            get => this._titelHeim;
            set => this.SetProperty(ref this._titelHeim, value);
        }

        public string TitelGast
        {
            get => this._titelGast;
            set => this.SetProperty(ref this._titelGast, value);
        }

        public string TitelHeimGast
        {
            get => this._titelHeimGast;
            set => this.SetProperty(ref this._titelHeimGast, value);
        }

        public Saison Saison
        {
            get => this._saison;
            set
            {
                // A null season is ignored and keeps the current selection and games.
                if (value == null) return;
                // SetProperty returns false when the value is unchanged; the games are reloaded in
                // both branches, so setting the same season again still refreshes every chart.
                if (this.SetProperty(ref this._saison, value))
                    this.SetupSpiele(value);
                else
                    this.SetupSpiele(this._saison!);
            }
        }

        public IEnumerable<Saison> Saisons
        {
            get => this._saisons;
            set => this.SetProperty(ref this._saisons, value);
        }

        public Verein Verein
        {
            get => this._verein;
            set
            {
                // SetupSaisons runs even when the club is unchanged, which reselects the last
                // season and reloads its games.
                this.SetProperty(ref this._verein, value);
                this.SetupSaisons();
            }
        }

        public IEnumerable<Spiel> Spiele
        {
            get => this._spiele;
            set
            {
                this._spiele = value;
                // The trend charts are rebuilt on the calling thread before the place-history run
                // is queued.
                this.SetupTrend();

                // one run after the other, so the last run, for the club and season shown, fills the points last
                this._platzierungsverlauf = this._platzierungsverlauf.ContinueWith(_ => this.SetupPlatzierungsverlauf(), TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// Uses the entity's Equals, while the place lookup in SetupPlatzierungsverlauf compares Id
        /// values.
        /// </summary>
        public IEnumerable<Spiel> HeimSpiele => this.Spiele.Where(spiel => spiel.HeimVereinEntity.Equals(this.Verein));

        public IEnumerable<Spiel> GastSpiele => this.Spiele.Where(spiel => spiel.GastVereinEntity.Equals(this.Verein));

        public bool IsAlleTeams
        {
            get => this._isAlleTeams;
            set => this.SetProperty(ref this._isAlleTeams, value);
        }

        public ObservableCollection<ChartSpiel> ChartDataGesamt { get; } = new();

        public ObservableCollection<ChartSpiel> ChartDataHeim { get; } = new();

        public ObservableCollection<ChartSpiel> ChartDataGast { get; } = new();

        public PlotModel PlotModelHeimGast { get; private set; }

        public PlotModel PlotModelHeim { get; private set; }

        public PlotModel PlotModelGast { get; private set; }

        #endregion

        #region commands

        /// <summary>
        /// A new DelegateCommand is created on each read of the property.
        /// </summary>
        public ICommand AlleTeamsCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this.SetAlleVereine?.Invoke(this.IsAlleTeams);
                });
            }
        }

        public ICommand VerlaufDoubleClickCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("SpieltagView", UriKind.Relative));
                    // The matchday argument is left null, so only the season is passed.
                    this._eventAggregator.GetEvent<PubSubEvent<SpieltagViewEventArgs>>().Publish(new(this.Saison, default(int?)));
                });
            }
        }

        #endregion

        #region Konstruktor

        public VerlaufSpieleViewModel(
            ICache cache,
            IErgebnisService ergebnisService,
            IRegionManager regionManager,
            IEventAggregator eventAggregator)
        {
            this._regionManager = regionManager;
            this._eventAggregator = eventAggregator;
            this._cache = cache;
            this._ergebnisService = ergebnisService;
            // Builds all plot models before any data arrives, so the setters can always update
            // existing models.
            this.SetupPlotModels();
        }


        #endregion

        #region methods

        private async Task SetupPlatzierungsverlauf()
        {
            // Both maxima are one above the largest value so the top point is not drawn on the
            // plot edge; for example 18 clubs and 34 matchdays give 19 and 35.
            this.MaxPlatzierung = this._cache.GetVereineOfSaison(this.Saison).Count() + 1;
            this.MaxSpieltag = this.Saison.Spieltage.Max(sp => sp.Nummer) + 1;

            // Takes the completed games of the whole season (club null), because each table needs
            // every club's results.
            var spieleCompleted = this._cache.GetSaisonSpieleCompleted(this.Saison, null, true);
            // Matchdays after the last one with a result are skipped by the break below; if there
            // are no completed games, Max throws on the empty sequence.
            var maxSpieltagWithResults = spieleCompleted.Max(spiel => spiel.SpieltagEntity.Nummer);

            this.Platzierungen.Clear();

            for (var spieltagNummer = 1; spieltagNummer < this.MaxSpieltag; spieltagNummer++)
            {
                // Copies the loop variable so the Where lambda keeps this matchday's number.
                var sptNr = spieltagNummer;
                if (sptNr > maxSpieltagWithResults) break;

                // Cumulative: the table after matchday 5 is built from all completed games of
                // matchdays 1 to 5.
                var spiele = spieleCompleted.Where(spiel => spiel.SpieltagEntity.Nummer <= sptNr);
                var rang = await this._ergebnisService.GetTabelle(spiele, SpielFokus.Gesamt, default(HistorienFokus));
                // Single throws unless the club appears exactly once in the table. The rank text
                // has its dots removed before parsing, so "3." becomes 3.
                var platz = int.Parse(rang.Single(t => t.Verein.Id.Equals(this.Verein.Id))
                        .Rang.Replace(".", string.Empty));

                this.Platzierungen.Add(new(spieltagNummer, platz));
            }

            // Axes[0] is the place axis and Axes[1] the matchday axis, as added in
            // SetupPlatzierungsVerlaufPlotModel; that order must stay the same.
            this.PlotModelPlatzierungsVerlauf!.Axes[0].Maximum = this.MaxPlatzierung;
            this.PlotModelPlatzierungsVerlauf.Axes[1].Maximum = this.MaxSpieltag;
            // updateData true makes the series read Platzierungen again; without it the new points
            // would not be shown.
            this.PlotModelPlatzierungsVerlauf.InvalidatePlot(updateData: true);
        }

        private void SetupPlatzierungsVerlaufPlotModel()
        {
            this.PlotModelPlatzierungsVerlauf = new()
            {
                PlotType = PlotType.XY,
                PlotAreaBorderThickness = new(left: 0, right: 0, top: 0, bottom: 0)
            };

            // Y-Achse
            var labelColor = OxyColors.DarkSlateGray;
            // StartPosition 1 and EndPosition 0 invert the place axis so place 1 is at the top.
            // AbsoluteMinimum 0 stops panning below zero.
            this.PlotModelPlatzierungsVerlauf!.Axes.Add(new LinearAxis
            {
                TextColor = labelColor,
                TicklineColor = labelColor,
                AxislineColor = labelColor,
                AbsoluteMinimum = 0,
                Minimum = 0.1,
                Position = AxisPosition.Left,
                TickStyle = TickStyle.Outside,
                StartPosition = 1,
                EndPosition = 0,
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot
            });
            // X-Achse
            this.PlotModelPlatzierungsVerlauf.Axes.Add(new LinearAxis
            {
                TextColor = labelColor,
                TicklineColor = labelColor,
                AxislineColor = labelColor,
                Position = AxisPosition.Bottom,
                Minimum = 0,
            });

            // DataFieldX and DataFieldY are looked up by name on Platzierung, so they must match
            // its property names.
            this.PlotModelPlatzierungsVerlauf.Series.Add(new LineSeries
            {
                ItemsSource = this.Platzierungen,
                DataFieldX = "SpieltagNummer",
                DataFieldY = "Rang",
                Color = OxyColors.Crimson,
                MarkerStrokeThickness = 5.0,
                LineStyle = LineStyle.Automatic,
                StrokeThickness = 2.0,
                MarkerSize = 3.0,
                MarkerType = MarkerType.Circle,
                MarkerFill = OxyColors.Crimson
            });
        }

        private void SetupPlotModels()
        {
            this.PlotModelHeimGast = this.GetPlotModel(this.ChartDataGesamt);
            this.PlotModelHeim = this.GetPlotModel(this.ChartDataHeim);
            this.PlotModelGast = this.GetPlotModel(this.ChartDataGast);

            this.SetupPlatzierungsVerlaufPlotModel();
        }

        /// <summary>
        /// Builds one trend chart with its area series bound to the given collection. Each chart is
        /// built by a separate call, so none share axes or series.
        /// </summary>
        private PlotModel GetPlotModel(ObservableCollection<ChartSpiel> spiele)
        {
            // The result axis is fixed from -3.5 to 3.5 and hidden, so values from ChartSpiel must
            // lie within that range to be shown.
            var yAchse = new LinearAxis
            {
                Maximum = 3.5,
                Minimum = -3.5,
                Position = AxisPosition.Left,
                TickStyle = TickStyle.None,
                IsAxisVisible = false,
                AxislineColor = OxyColors.White,
                TextColor = OxyColors.White,
            };
            var xAchse = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                TicklineColor = OxyColors.White,
                TitleColor = OxyColors.White,
                TextColor = OxyColors.White,
            };

            var plotModel = new PlotModel
            {
                PlotType = PlotType.XY,
                TitleColor = OxyColors.White,
                TitleFontSize = 12,
                PlotAreaBorderThickness = new(left: 0, right: 0, top: 0, bottom: 0),
                Axes =
                {
                    yAchse,
                    xAchse
                },
                Series =
                {
                    new TwoColorAreaSeries
                    {
                        // Limit 0 splits the area: values above zero use Fill, Color and
                        // MarkerFill, and values below use Fill2, Color2 and MarkerFill2. The
                        // field names must match ChartSpiel's properties.
                        ItemsSource = spiele,
                        DataFieldX = "SpieltagNummer",
                        DataFieldY = "Ergebnis",
                        Fill = OxyColors.Teal,
                        StrokeThickness = 1,
                        LineStyle = LineStyle.Solid,
                        Limit = 0,
                        MarkerSize = 3,
                        MarkerFill = OxyColors.LightSeaGreen,
                        MarkerFill2 = OxyColors.Orange,
                        MarkerType = MarkerType.Circle,
                        Fill2 = OxyColors.Crimson,
                        Color = OxyColors.Teal,
                        Color2 = OxyColors.Orange
                    }
                }
            };

            return plotModel;
        }

        private void SetupSaisons()
        {
            // The false argument differs from the true used in SetupSpiele.
            this.Saisons = this._cache.GetSaisonsByClub(this._verein, false);
            // Assigning through the property runs the Saison setter, which loads the games; Last
            // throws if the club has no seasons.
            this.Saison = this.Saisons.Last();
        }

        private void SetupSpiele(Saison saison)
        {
            var spiele = this._cache.GetSaisonSpieleCompleted(saison, this.Verein, true);
            // When the chosen season has completed games for the club, those games are used.
            if (spiele.Count() > 0)
            {
                this.Spiele = spiele;
                return;
            }

            // Otherwise the last season returned with the true flag is used, with its games sorted
            // by matchday; this season comes from the club, not from the saison argument.
            var saisonInstanz = this._cache.GetSaisonsByClub(this.Verein, true).Last();
            this.Spiele = saisonInstanz.Spiele.OrderBy(spiel => spiel.SpieltagEntity.Nummer);
        }

        private void SetupTrend()
        {
            // Each call fills its collection from the games sorted by matchday and returns the
            // title that is stored in the property and copied to its plot below.
            this.TitelHeimGast = ChartWorker.SetupSingleTrend(this.ChartDataGesamt,
                this.Verein, this.Spiele.OrderBy(x => x.SpieltagEntity.Nummer), titleTemplate: TitelHeimGastTemplate);
            this.TitelHeim =
                ChartWorker.SetupSingleTrend(this.ChartDataHeim, this.Verein, this.HeimSpiele.OrderBy(x => x.SpieltagEntity.Nummer), titleTemplate: TitelHeimTemplate);
            this.TitelGast =
                ChartWorker.SetupSingleTrend(this.ChartDataGast, this.Verein, this.GastSpiele.OrderBy(x => x.SpieltagEntity.Nummer), titleTemplate: TitelGastTemplate);

            this.PlotModelHeimGast.Title = this.TitelHeimGast;
            this.PlotModelHeim.Title = this.TitelHeim;
            this.PlotModelGast.Title = this.TitelGast;

            // Redraws each chart so it reads its refilled collection again.
            this.PlotModelHeimGast.InvalidatePlot(true);
            this.PlotModelHeim.InvalidatePlot(true);
            this.PlotModelGast.InvalidatePlot(true);
        }
        #endregion
    }
}
