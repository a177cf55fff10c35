/*
 * Wires the comparison, trend and matchday view models into a Unity container with a cache over a
 * SQLite database, a real event aggregator and a region manager that only logs, then drives them
 * by publishing events. Each test resolves its view model from the container, publishes
 * ComparisonData or SpieltagViewEventArgs and reads the properties the views would show, waiting
 * where the view models fill them on other threads.
 */
using Bundesliga.DataServer.Sqlite;
using Bundesliga.Interfaces.Payloads;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.Services;
using Bundesliga.Wpf.Infrastructure.Services;
using Comparison.ViewModels;
using Data.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation.Regions;
using Spieltag.ViewModels;

namespace Bundesliga.Tests;

public class ComparisonAndSpieltagTests
{
    /// <summary>
    /// Shared by the recording region manager and the event subscriptions of a test, so one list
    /// shows in what order navigation and events happened.
    /// </summary>
    private readonly List<string> _log = new();

    /// <summary>
    /// Records navigation; the real region manager needs WPF.
    /// </summary>
    private class RecordingRegionManager(List<string> log) : IRegionManager
    {
        public void RequestNavigate(string regionName, Uri source) => log.Add($"navigate {source}");

        /// <summary>
        /// Registering a view does nothing here; only navigation is recorded.
        /// </summary>
        public void RegisterViewWithRegion(string regionName, Func<IContainerProvider, object> getContentDelegate)
        {
        }
    }

    /// <summary>
    /// With no path, a three-club database of three seasons is built; 2020 has matchdays 5 and 6
    /// unplayed, and the one 2021 game is unplayed too.
    /// </summary>
    private async Task<UnityContainerExtension> Container(string? path = null)
    {
        var vereine = TestData.Vereine(3);
        path ??= TestData.Database(vereine,
            TestData.Saison(2019, vereine, "1: 1-2 2:0", "2: 2-3 1:0", "3: 3-1 2:2", "4: 2-1 1:1", "5: 3-2 0:1", "6: 1-3 1:0"),
            TestData.Saison(2020, vereine, "1: 1-2 0:1", "2: 2-3 2:2", "3: 3-1 0:0", "4: 2-1 0:3", "5: 1-3 -:-", "6: 3-2 -:-"),
            TestData.Saison(2021, vereine, "1: 1-2 -:-"));
        var container = new UnityContainerExtension();
        container.RegisterInstance(await TestData.Cache(new BundesligaDbContextSqlite(path)));
        container.RegisterInstance<IEventAggregator>(new EventAggregator());
        container.RegisterInstance<IRegionManager>(new RecordingRegionManager(_log));
        container.Register<IErgebnisService, ErgebnisService>();
        container.Register<ISpieltagService, SpieltagService>();
        container.Register<ISpielSelektorService, SpielSelektorService>();
        return container;
    }

    [Fact]
    public async Task Comparison_shows_the_clubs_finished_games_with_the_home_guest_or_all_choice()
    {
        var container = await Container();
        var cache = container.Resolve<ICache>();
        var viewModel = container.Resolve<ComparisonViewModel>();
        // The 2020 game of club 1 at home to club 2, which ended 0:1.
        var spiel = cache.Spiele.Single(s => s.HeimVerein == 1 && s.GastVerein == 2 && s.SaisonEntity.EndYear == 2020);
        var ergebnisse = () => string.Join(" ", viewModel.Spiele.Select(s => s.Ergebnis.Replace(" ", "")));

        container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(spiel, spiel.SaisonEntity));

        // Club 1 at home to club 2 in finished games: 2:0 in 2019 and 0:1 in 2020, one win, no
        // draw and one defeat for club 1; the unplayed 2021 game is left out.
        Assert.Equal("2:0 0:1", ergebnisse());
        Assert.Equal("Bisherige Begegnungen (1-0-1)", viewModel.ComparisonBilanzText);
        Assert.Equal(2020, viewModel.VerlaufSpieleViewModel1.Saison.EndYear);

        viewModel.HeimGastChecked = false;
        viewModel.InversChecked = true;
        viewModel.ComparisonSpieleCheckedChanged.Execute(null);
        // Clearing HeimGastChecked and setting InversChecked turns to club 2 at home to club 1:
        // 1:1 and 0:3, a draw and a win for club 1.
        Assert.Equal("1:1 0:3", ergebnisse());
        Assert.Equal("Bisherige Begegnungen (1-1-0)", viewModel.ComparisonBilanzText);

        viewModel.InversChecked = false;
        viewModel.AlleChecked = true;
        viewModel.ComparisonSpieleCheckedChanged.Execute(null);
        // All four games in season and matchday order; club 1 won 2:0 and 0:3, drew 1:1 and lost
        // 0:1.
        Assert.Equal("2:0 1:1 0:1 0:3", ergebnisse());
        Assert.Equal("Bisherige Begegnungen (2-1-1)", viewModel.ComparisonBilanzText);
    }

    [Fact]
    public async Task Comparison_narrowed_to_the_clubs_of_the_season_draws_one_of_them()
    {
        var container = await Container();
        var viewModel = container.Resolve<ComparisonViewModel>();
        // The one 2021 game is between clubs 1 and 2, so the clubs of this season are fewer than
        // the three in the database.
        var spiel = container.Resolve<ICache>().Spiele.Single(s => s.SaisonEntity.EndYear == 2021);
        container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(spiel, spiel.SaisonEntity));

        // the draw is random: often enough that a draw from all clubs would show
        for (var i = 0; i < 30; i++)
        {
            // If the draw took all three clubs alike, thirty draws would all miss club 3 with
            // probability (2/3)^30, about five in a million.
            viewModel.VerlaufSpieleViewModel1.AlleTeamsCommand.Execute(null);
            Assert.Contains(viewModel.ClubViewModel1.Verein.Id, viewModel.ClubViewModel1.Vereine.Select(v => v.Id));
        }
    }

    [Fact]
    public async Task Comparison_shows_each_clubs_rank_after_every_finished_matchday_once_and_in_order()
    {
        // This test reads Bundesliga.db from the output folder instead of a built database; the
        // expected ranks below assume 34 matchdays.
        var container = await Container(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"));
        var cache = container.Resolve<ICache>();
        var viewModel = container.Resolve<ComparisonViewModel>();
        var spiel = cache.Spiele.First();
        var verlauf = () => string.Join(" | ", new[] { viewModel.VerlaufSpieleViewModel1, viewModel.VerlaufSpieleViewModel2 }
            .Select(v => string.Join(" ", v.Platzierungen.ToList().Select(p => $"{p.SpieltagNummer}:{p.Rang}"))));

        // published from a thread outside the pool, as the menu publishes from the UI thread; with
        // as many pool threads as a larger machine has, the runs that it starts overlap
        ThreadPool.SetMinThreads(16, 16);
        var publisher = new Thread(() => container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(spiel, spiel.SaisonEntity)));
        publisher.Start();
        publisher.Join();

        // the runs fill the points on pool threads: they have ended once the points stay the same
        string? shown = null, before;
        // The loop stops once two reads a second apart agree and neither is null, or after 30
        // reads; if it gives up, the final assertion fails.
        var seconds = 0;
        do
        {
            before = shown;
            await Task.Delay(1000);
            try
            {
                shown = verlauf();
            }
            catch (ArgumentException)
            {
                shown = null; // read while a run was adding
            }
        } while ((shown is null || shown != before) && ++seconds < 30);

        var spiele = cache.GetSaisonSpieleCompleted(spiel.SaisonEntity, null, true);
        var ergebnisService = container.Resolve<IErgebnisService>();
        // One table for each matchday 1 to 34, each from the finished games up to that matchday,
        // so table n gives the rank after matchday n.
        var tabellen = await Task.WhenAll(Enumerable.Range(1, 34).Select(n => ergebnisService.GetTabelle(spiele.Where(s => s.SpieltagEntity.Nummer <= n), SpielFokus.Gesamt, default)));
        // Ranks come with a trailing dot, as "1.", which is trimmed to match the numbers of the
        // placings.
        var expected = new[] { spiel.HeimVerein, spiel.GastVerein }.Select(verein =>
            string.Join(" ", tabellen.Select((tabelle, i) => $"{i + 1}:{tabelle.Single(t => t.Verein.Id == verein).Rang.TrimEnd('.')}")));

        Assert.Equal(string.Join(" | ", expected), shown);
    }

    [Fact]
    public async Task Matchday_view_takes_the_last_matchday_with_a_finished_game_unless_one_is_given()
    {
        var container = await Container();
        var saison = container.Resolve<ICache>().Saisons.Single(s => s.EndYear == 2020);
        var viewModel = container.Resolve<SpieltagViewModel>();
        var spieltag = container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<SpieltagViewEventArgs>>();

        spieltag.Publish(new SpieltagViewEventArgs(saison));
        // The table is filled asynchronously, so the test waits until it exists before reading.
        await TestData.WaitFor(() => viewModel.Tabelle is not null);

        // With no number given, matchday 4 is taken: its 0:3 is the last finished game of 2020,
        // while matchdays 5 and 6 are unplayed.
        Assert.Equal(4, viewModel.SpieltagNummer);
        Assert.Equal("0 : 3", viewModel.Spiele!.Single().Ergebnis);
        // The list still offers all six matchdays, played or not.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, viewModel.SpieltagNummern);

        spieltag.Publish(new SpieltagViewEventArgs(saison, 2));
        // Tabelle is already set from the first publish, so the wait is on its content: matchdays
        // 1 and 2 hold one game each and every game counts for both clubs, giving 4.
        await TestData.WaitFor(() => viewModel.Tabelle!.Sum(t => t.Tabellenstand.Spiele) == 4);

        Assert.Equal(2, viewModel.SpieltagNummer);
        Assert.Equal("2 : 2", viewModel.Spiele!.Single().Ergebnis);
    }

    [Fact]
    public async Task Double_click_on_the_trend_navigates_to_the_matchday_view_before_it_hands_over_the_season()
    {
        var container = await Container();
        var viewModel = container.Resolve<VerlaufSpieleViewModel>();
        // Only the club is set; the season handed over is 2021, the newest in the database.
        viewModel.Verein = container.Resolve<ICache>().Vereine.Single(v => v.Id == 1);
        container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<SpieltagViewEventArgs>>().Subscribe(args => _log.Add($"season {args.Saison.EndYear}"));

        viewModel.VerlaufDoubleClickCommand.Execute(null);

        // Both entries go to the same _log, so the assertion proves navigation comes before the
        // season is published.
        Assert.Equal(new[] { "navigate SpieltagView", "season 2021" }, _log);
    }
}
