/*
 * Backs the statistics screen, which lists every cached club behind a leading all-clubs entry and,
 * for the chosen entry, shows how often each final score occurred along with streak records.
 * Assigning Verein rebuilds the score tally from that club's games, or from all games, and
 * refreshes the streak display. At construction, background work tallies all games and starts one
 * streak calculation per club. Once every calculation has finished, the Verein setter runs again
 * so the streaks appear for whichever entry is selected then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Infrastructure;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.Domain;
using Bundesliga.Wpf.Infrastructure.Extensions;
using Bundesliga.Wpf.Infrastructure.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation.Regions;

namespace Statistics.ViewModels
{
	public class StatisticsViewModel : BindableBase
	{
		private ICache _cache;

		private Verein _verein;
		private readonly IStreakService _streakService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IRegionManager _regionManager;
		/// <summary>
		/// Score tally, rebuilt from scratch on every PopulateResultMap call.
		/// </summary>
		private Dictionary<Result, int> _resultMap;
		private bool _populateStreaks = true;
		/// <summary>
		/// Holds one streak calculation per club; SetStreaks reads results only from tasks that
		/// have completed.
		/// </summary>
		private List<Task<Streak>> _streakTasks;

		public Verein Verein
		{
			get => _verein;
			set
			{
				SetProperty(ref _verein, value);
				// Wappen is derived from Verein, so bindings to it must be told to refresh as
				// well.
				RaisePropertyChanged("Wappen");
				// value must not be null here; the all-clubs entry tallies every cached game, and
				// any other club tallies only its own games.
				var spiele = value.Id == Constants.ID_ALLE_VEREINE
					? _cache.Spiele
					: _cache.GetAllSpieleOfVerein(value, true);
				PopulateResultMap(spiele);
				SetStreaks(value);
			}
		}

		public IList<Verein> Vereine { get; set; }

		public ImageSource Wappen
		{
			get
			{
				if (Verein != null) {
					return VereinsWappen.Logos[Verein.Id].Big.ToImageSource();
				}

				return null;
			}
		}

		public StreakViewModel StreakViewModel { get; }

		public ObservableCollection<Result> Resultate { get; set; } =
			new ObservableCollection<Result>();

		public ICommand OpenClubView
		{
			get => new DelegateCommand(() =>
			{
				// The all-clubs entry has no club page, so the command does nothing for it.
				if (Verein.Id == Constants.ID_ALLE_VEREINE) {
					return;
				}

				_regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri("ClubView", UriKind.Relative));
				// First() throws if the cache returns no seasons for the club; otherwise the event
				// carries the club and the first season returned.
				_eventAggregator.GetEvent<PubSubEvent<ClubArgs>>()
					.Publish(new ClubArgs(Verein, _cache.GetSaisonsByClub(Verein, true).First()));
			});
		}

		public StatisticsViewModel(ICache cache, StreakViewModel streakViewModel, IStreakService streakService,
			IEventAggregator eventAggregator, IRegionManager regionManager)
		{
			_cache = cache;
			// Must exist before Verein is assigned below, because the setter calls SetStreaks,
			// which reads this list.
			_streakTasks = new List<Task<Streak>>();
			Vereine = _cache.Vereine.ToList();
			Vereine.Insert(0, new AlleVereine());
			Verein = Vereine.First();
			StreakViewModel = streakViewModel;
			_streakService = streakService;
			_eventAggregator = eventAggregator;
			_regionManager = regionManager;
			// The all-games tally and the streak calculations run off the calling thread, and the
			// flag limits PopulateStreaks to a single run.
			DispatcherHelper.InvokeOrExecuteAction(async () =>
			{
				await Task.Run(() =>
				{
					PopulateResultMap(_cache.Spiele);
					if (_populateStreaks) {
						PopulateStreaks(_cache.Spiele);
						_populateStreaks = false;
					}
				});
			});
		}

		private void SetStreaks(Verein value)
		{
			if (value.Id != Constants.ID_ALLE_VEREINE) {
				// If the club's task is still running, or no task exists for it, null is passed
				// on.
				StreakViewModel.SetSingleVereinStreak(_streakTasks.SingleOrDefault(s => s.IsCompleted && s.Result.Verein.Id == value.Id)
					?.Result);
				return;
			}


			// Records across clubs are shown only once every club's calculation is done; until
			// then the display is left as it is.
			if (_streakTasks.Count == 0 || _streakTasks.Any(s => !s.IsCompleted)) {
				return;
			}

			// For each category, the first club whose count equals the maximum wins, so ties go to
			// the club listed earlier; with counts 3, 5, 5 the second club is picked.
			StreakViewModel.PositivGesamtStreak = _streakTasks
				.First(x => x.Result.PositivGesamt.Count == _streakTasks.Max(y => y.Result.PositivGesamt.Count))
				.Result;
			StreakViewModel.PositivHeimStreak = _streakTasks
				.First(x => x.Result.PositivHeim.Count == _streakTasks.Max(y => y.Result.PositivHeim.Count)).Result;
			StreakViewModel.PositivGastStreak = _streakTasks
				.First(x => x.Result.PositivGast.Count == _streakTasks.Max(y => y.Result.PositivGast.Count)).Result;
			StreakViewModel.SiegStreak = _streakTasks
				.First(x => x.Result.SiegeGesamt.Count == _streakTasks.Max(y => y.Result.SiegeGesamt.Count)).Result;
			StreakViewModel.HeimSiegStreak = _streakTasks
				.First(x => x.Result.SiegHeim.Count == _streakTasks.Max(y => y.Result.SiegHeim.Count)).Result;
			StreakViewModel.GastSiegStreak = _streakTasks
				.First(x => x.Result.SiegGast.Count == _streakTasks.Max(y => y.Result.SiegGast.Count)).Result;
			StreakViewModel.NegativGesamtStreak = _streakTasks
				.First(x => x.Result.NegativGesamt.Count == _streakTasks.Max(y => y.Result.NegativGesamt.Count))
				.Result;
			StreakViewModel.NegativHeimStreak = _streakTasks
				.First(x => x.Result.NegativHeim.Count == _streakTasks.Max(y => y.Result.NegativHeim.Count)).Result;
			StreakViewModel.NegativGastStreak = _streakTasks
				.First(x => x.Result.NegativGast.Count == _streakTasks.Max(y => y.Result.NegativGast.Count)).Result;
			StreakViewModel.NiederlagenStreak = _streakTasks
				.First(x => x.Result.NiederlagenGesamt.Count == _streakTasks.Max(y => y.Result.NiederlagenGesamt.Count))
				.Result;
			StreakViewModel.HeimNiederlagenStreak = _streakTasks
				.First(x => x.Result.NiederlagenHeim.Count == _streakTasks.Max(y => y.Result.NiederlagenHeim.Count))
				.Result;
			StreakViewModel.GastNiederlagenStreak = _streakTasks
				.First(x => x.Result.NiederlagenGast.Count == _streakTasks.Max(y => y.Result.NiederlagenGast.Count))
				.Result;
		}

		private async void PopulateStreaks(IEnumerable<Spiel> spiele)
		{
			// Only clubs with positive ids get a calculation, which leaves out entries with zero
			// or negative ids.
			var vereine = Vereine.Where(verein => verein.Id > 0).ToList();
			// A fresh list replaces the old one, and each club's streak is computed on the thread
			// pool in parallel with the others.
			_streakTasks = new List<Task<Streak>>();
			foreach (var verein in vereine) {
				var streakTask = Task.Run(() => _streakService.GetStreak(verein, spiele));
				_streakTasks.Add(streakTask);
			}

			await Task.WhenAll(_streakTasks);
			// the streaks are ready: show them for the club chosen meanwhile
			Verein = Verein;
		}

		private void PopulateResultMap(IEnumerable<Spiel> spiele)
		{
			_resultMap = new Dictionary<Result, int>(new ResultEqualityComparer());
			// Only completed games count; each game yields a new Result, so the tally relies on
			// ResultEqualityComparer to merge matching scores into one key.
			foreach (var s in spiele.Where(s => s.IsCompleted)) {
				var r = new Result(s.HeimTore, s.GastTore);
				if (_resultMap.ContainsKey(r)) {
					_resultMap[r]++;
				} else {
					_resultMap.Add(r, 1);
				}
			}

			// The tally is copied into each key's Count, so every listed item carries its own
			// frequency.
			foreach (var field in _resultMap) {
				field.Key.Count = field.Value;
			}

			// The collection is updated through the dispatcher helper because this method also
			// runs inside Task.Run from the constructor.
			DispatcherHelper.InvokeOrExecuteAction(() =>
			{
				Resultate.Clear();
				// Most frequent score comes first, with ties broken by the smaller goal
				// difference: if 1:1 and 2:1 both occurred 10 times, 1:1 (difference 0) precedes
				// 2:1 (difference 1).
				Resultate.AddRange(_resultMap.Keys.OrderByDescending(resultat => resultat.Count)
					.ThenBy(r => Math.Abs(r.HeimTore - r.GastTore)));
			});
		}
	}
}
