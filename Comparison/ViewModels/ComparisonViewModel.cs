/*
 * Compares two clubs with two club pickers, two per-club history panels, a list of their
 * head-to-head games, a balance text and a trend chart. A ComparisonData message fills everything.
 * After that, picking a club on either side runs that side's handler, which updates its panel,
 * stores the club in the shared _comparisonData and reassigns Spiele. Every Spiele assignment
 * rebuilds the text and the chart. The check flags choose home, away or all meetings, and Invers
 * switches the chart's reference club.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Payloads;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.UX;
using Infrastructure.Domain;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation.Regions;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Comparison.ViewModels
{
	public class ComparisonViewModel : BindableBase
	{
		/// <summary>
		/// Assigned only by the ComparisonData subscription, then changed by the club handlers;
		/// SetupVereine, the handlers and the balance text read it, so they need that message to
		/// have arrived first.
		/// </summary>
		private ComparisonData _comparisonData;

		private readonly Random _random = new();
		private readonly ICache _cache;
		private readonly IEventAggregator _eventAggregator;
		private readonly IRegionManager _regionManager;

		private IList<SpielViewItem> _spiele;

		private bool _heimGastChecked;
		private bool _inversChecked;
		private bool _alleChecked;
		private string _comparisonBilanzText;
		private PlotModel _comparisonPlotModel;
		public ComparisonClubViewModel ClubViewModel1 { get; set; }
		public ComparisonClubViewModel ClubViewModel2 { get; set; }

		public VerlaufSpieleViewModel VerlaufSpieleViewModel1 { get; set; }
		public VerlaufSpieleViewModel VerlaufSpieleViewModel2 { get; set; }

		public PlotModel ComparisonPlotModel
		{
			get => _comparisonPlotModel;
			set => SetProperty(ref _comparisonPlotModel, value);
		}

		public bool HeimGastChecked
		{
			get => _heimGastChecked;
			set => SetProperty(ref _heimGastChecked, value);
		}

		public bool InversChecked
		{
			get => _inversChecked;
			set => SetProperty(ref _inversChecked, value);
		}

		public bool AlleChecked
		{
			get => _alleChecked;
			set => SetProperty(ref _alleChecked, value);
		}

		public string ComparisonBilanzText
		{
			get => _comparisonBilanzText;
			set => SetProperty(ref _comparisonBilanzText, value);
		}

		/// <summary>
		/// Each set flag reassigns Spiele, so if several are set the later one wins (Alle over
		/// Invers over HeimGast), and each assignment rebuilds the text and chart.
		/// </summary>
		public ICommand ComparisonSpieleCheckedChanged => new DelegateCommand(() =>
		{
			if (HeimGastChecked)
				Spiele = _cache.GetSpiele(_comparisonData.Verein1, _comparisonData.Verein2, SpielFokus.Heim, compareWithGegner: true).Select(spiel => new SpielViewItem(spiel)).ToList();

			if (InversChecked)
				Spiele = _cache.GetSpiele(_comparisonData.Verein1, _comparisonData.Verein2, SpielFokus.Gast, compareWithGegner: true).Select(spiel => new SpielViewItem(spiel)).ToList();

			if (AlleChecked)
				Spiele = _cache.GetSpiele(_comparisonData.Verein1, _comparisonData.Verein2, SpielFokus.Alle, compareWithGegner: true).Select(spiel => new SpielViewItem(spiel)).ToList();
		});

		public IList<SpielViewItem> Spiele
		{
			get => _spiele;
			set
			{
				SetProperty(ref _spiele, value);

				// Both outputs are rebuilt on every assignment, even an unchanged one; a null list
				// would throw in this Select.
				SetComparisonBilanzText(_spiele.Select(s => s.Spiel));
				SetComparisonPlotModelItems(Spiele);
			}
		}

		public ICommand OpenClubView => new DelegateCommand<ComparisonClubViewModel>(clubViewModel =>
		{
			// The first club view model maps to the first history panel's season, any other to the
			// second.
			var saison = clubViewModel.Equals(ClubViewModel1) ? VerlaufSpieleViewModel1.Saison : VerlaufSpieleViewModel2.Saison;
			_regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ClubView", UriKind.Relative));
			_eventAggregator.GetEvent<PubSubEvent<ClubArgs>>().Publish(new ClubArgs(clubViewModel.Verein, saison));
		});

		public ICommand SelectSpielCommand => new DelegateCommand<SpielViewItem>(e =>
		{
			// This view model's own subscription receives the message too, so the comparison
			// reloads from the selected game unless a club is missing.
			_eventAggregator.GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(e.Spiel, e.Spiel.SaisonEntity));
			_regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ComparisonView", UriKind.Relative));
		});

		public ComparisonViewModel(
			ICache cache,
			ComparisonClubViewModel clubViewModel1,
			ComparisonClubViewModel clubViewModel2,
			VerlaufSpieleViewModel verlaufSpieleViewModel1,
			VerlaufSpieleViewModel verlaufSpieleViewModel2,
			IEventAggregator eventAggregator,
			IRegionManager regionManager)
		{
			_eventAggregator = eventAggregator;
			_regionManager = regionManager;

			_cache = cache;
			ClubViewModel1 = clubViewModel1;
			ClubViewModel2 = clubViewModel2;
			VerlaufSpieleViewModel1 = verlaufSpieleViewModel1;
			VerlaufSpieleViewModel2 = verlaufSpieleViewModel2;

			// Messages lacking either club are ignored. _comparisonData is stored before
			// SetupSaisonData because the club handlers it triggers read the other club and the
			// season from it.
			eventAggregator.GetEvent<PubSubEvent<ComparisonData>>().Subscribe(comparisonData =>
			{
				if (comparisonData.Verein1 is null || comparisonData.Verein2 is null)
					return;

				HeimGastChecked = true;
				_comparisonData = comparisonData;

				SetupSaisonData(comparisonData);
			});

			ClubViewModel1.VereinChanged += verein => ClubViewModelOnVerein1Changed(verein);
			ClubViewModel2.VereinChanged += verein => ClubViewModelOnVerein2Changed(verein);

			// Each history panel's all-clubs toggle rebuilds the picker list on the same side.
			VerlaufSpieleViewModel1.SetAlleVereine += isAlleVereine => SetupVereine(isAlleVereine, ClubViewModel1);
			VerlaufSpieleViewModel2.SetAlleVereine += isAlleVereine => SetupVereine(isAlleVereine, ClubViewModel2);

			HeimGastChecked = true;
		}

		private void SetupVereine(bool isAlleVereine, ComparisonClubViewModel clubViewModel)
		{
			// With all clubs the list is replaced and the current club kept; otherwise a random
			// club of the stored season is chosen, which fires VereinChanged and recomputes that
			// side.
			if (isAlleVereine)
			{
				clubViewModel.Vereine = _cache.Vereine;
				return;
			}

			clubViewModel.Vereine = _cache.GetVereineOfSaison(_comparisonData.Saison);
			// Ordering by random keys shuffles the list; First throws InvalidOperationException if
			// the season has no clubs.
			clubViewModel.Verein = clubViewModel.Vereine.OrderBy(verein => _random.Next()).First();
		}

		private void ClubViewModelOnVerein1Changed(Verein verein)
		{
			SetupVerlauf(verein, VerlaufSpieleViewModel1);

			_comparisonData.Verein1 = verein;

			// Alle takes precedence, then HeimGast; with both unset, e.g. only Invers checked, the
			// away focus Gast is used.
			var spielFokus = AlleChecked ? SpielFokus.Alle : HeimGastChecked ? SpielFokus.Heim : SpielFokus.Gast;
			Spiele = _cache.GetSpiele(verein, _comparisonData.Verein2, spielFokus, compareWithGegner: true).Select(spiel => new SpielViewItem(spiel)).ToList();
		}

		private void ClubViewModelOnVerein2Changed(Verein verein)
		{
			SetupVerlauf(verein, VerlaufSpieleViewModel2);

			_comparisonData.Verein2 = verein;

			var spielFokus = AlleChecked ? SpielFokus.Alle : HeimGastChecked ? SpielFokus.Heim : SpielFokus.Gast;
			Spiele = _cache.GetSpiele(_comparisonData.Verein1, verein, spielFokus, compareWithGegner: true).Select(spiel => new SpielViewItem(spiel)).ToList();
		}

		private void SetupVerlauf(Verein verein, VerlaufSpieleViewModel verlaufSpieleViewModel)
		{
			verlaufSpieleViewModel.Verein = verein;

			// The stored season is kept if the club, matched by Id, played in it; otherwise the
			// first season from GetSaisonsByClub is used, and First throws if there is none.
			var saison = _cache.GetVereineOfSaison(_comparisonData.Saison).Any(v => v.Id == verein.Id)
				? _comparisonData.Saison
				: _cache.GetSaisonsByClub(verein, true).First();

			verlaufSpieleViewModel.Saison = saison;
		}

		private void SetupSaisonData(ComparisonData comparisonData)
		{
			// Setting each Verein below fires that side's handler, which already sets the panel
			// club and season and reassigns Spiele.
			ClubViewModel1.Vereine = ClubViewModel2.Vereine = _cache.GetVereineOfSaison(comparisonData.Saison);
			ClubViewModel1.Verein = comparisonData.Verein1;
			VerlaufSpieleViewModel1.Verein = comparisonData.Verein1;

			ClubViewModel2.Verein = comparisonData.Verein2;
			VerlaufSpieleViewModel2.Verein = comparisonData.Verein2;

			// Forces both panels onto the message's season, overriding any fallback season
			// SetupVerlauf chose.
			VerlaufSpieleViewModel1.Saison = comparisonData.Saison;
			VerlaufSpieleViewModel2.Saison = comparisonData.Saison;

			VerlaufSpieleViewModel1.IsAlleTeams = VerlaufSpieleViewModel2.IsAlleTeams = false;

			VerlaufSpieleViewModel1.Spiele = _cache.GetSaisonSpiele(comparisonData.Saison, comparisonData.Verein1, true);
			VerlaufSpieleViewModel2.Spiele = _cache.GetSaisonSpiele(comparisonData.Saison, comparisonData.Verein2, true);

			// Home focus here matches HeimGastChecked set in the subscription.
			Spiele = _cache.GetSpiele(comparisonData.Verein1, comparisonData.Verein2, SpielFokus.Heim, true).Select(spiel => new SpielViewItem(spiel)).ToList();
			SetComparisonPlotModelItems(Spiele);
		}

		private void SetComparisonBilanzText(IEnumerable<Bundesliga.Interfaces.Domain.Spiel> spiele)
		{
			// The stored Verein1 is the reference club, with a new empty ChartSpiel collection on
			// each call.
			ComparisonBilanzText = ChartWorker.SetupSingleTrend(new Collection<ChartSpiel>(), _comparisonData.Verein1, spiele, @"Bisherige Begegnungen ({0}-{1}-{2})");
		}

		private void SetComparisonPlotModelItems(IEnumerable<SpielViewItem> spiele)
		{
			var tempSpiele = spiele.Select(s => s.Spiel).ToList();

			var model = new PlotModel { PlotAreaBorderThickness = new OxyThickness(0) };

			model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, IsAxisVisible = false });
			// Fixed vertical range of -4 to 4 around the zero line; both axes are hidden.
			model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Maximum = 4, Minimum = -4, IsAxisVisible = false });

			// Invers makes the second club the reference, showing the same games from the other
			// side.
			var chartSpiele = ChartWorker.SetupSingleTrend(InversChecked ? ClubViewModel2.Verein : ClubViewModel1.Verein, tempSpiele, true);
			model.Series.Clear();
			// Limit 0 splits the series: points above zero use Fill and Color, points below use
			// Fill2 and Color2; X and Ergebnis are read from each item by property name.
			model.Series.Add(new TwoColorAreaSeries
			{
				ItemsSource = chartSpiele,
				DataFieldX = "X",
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
				Color = OxyColors.LightSeaGreen,
				Color2 = OxyColors.Orange
			});

			// A new instance each time, so the change notification always fires.
			ComparisonPlotModel = model;
		}
	}
}
