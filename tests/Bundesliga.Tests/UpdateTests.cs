/*
 * Checks that UpdateService and UpdateFactory download seasons over HTTP from the local StubServer
 * and store them in SQLite, and that the cache refreshes after each run. The first test runs the
 * update twice against a copied database and compares the stored scores with StubServer.Season;
 * the second run must not change the total match count. The other tests call UpdateFactory
 * directly, covering a repeated download for one season and how matches are grouped into
 * matchdays.
 */
using Bundesliga.DataServer.Sqlite;
using Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;
using Bundesliga.DataServer.Updater;
using Bundesliga.Infrastructure;
using Bundesliga.Interfaces.Domain.OpenLigaDb;
using Microsoft.EntityFrameworkCore;

namespace Bundesliga.Tests;

public class UpdateTests
{
    [Fact]
    public async Task Update_loads_every_season_from_the_last_complete_one_to_the_current_one_and_replaces_the_current_one()
    {
        using var standIn = new StandIn();
        // OPENLIGADB_URL is process-wide, so it stays set for any test that runs after this one.
        Environment.SetEnvironmentVariable("OPENLIGADB_URL", standIn.Url + "/api");
        var path = Path.Combine(Path.GetTempPath(), $"bundesliga-{Guid.NewGuid()}.db");
        // The shipped database is copied so this test writes only to its own file.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"), path);

        var context = new BundesligaDbContextSqlite(path);
        var saisonRepository = new SaisonRepositorySqlite(context);
        var updateService = new UpdateService(new UpdateFactory(saisonRepository, new VereinRepositorySqlite(context)), saisonRepository);
        // Handing in this updateService ties the cache to these runs; TestData.Cache returns only
        // once the first load has set CurrentSaison.
        var cache = await TestData.Cache(context, updateService);
        var events = new List<string>();
        updateService.UpdateStarted += (s, e) => events.Add("started");
        updateService.UpdateFinished += (s, e) => events.Add("finished");
        var cacheUpdated = 0;
        cache.Updated += (s, e) => cacheUpdated++;
        var current = BundesligaHelper.GetCurrentSaisonEndYear();

        await updateService.Run();
        // The test waits for the cache's Updated event instead of treating the end of Run as a
        // reloaded cache.
        await TestData.WaitFor(() => cacheUpdated == 1);

        Assert.Equal(new[] { "started", "finished" }, events);
        // If the current end year is 2026, Range(2025, 2) expects exactly 2025 and 2026 in the
        // cache.
        Assert.Equal(Enumerable.Range(2025, current - 2024), cache.Saisons.Select(s => s.EndYear).Order());
        using (var db = new BundesligaDbContextSqlite(path))
        {
            foreach (var endYear in Enumerable.Range(2026, current - 2025))
            {
                // The server is asked by start year, so end year 2026 uses
                // StubServer.Season(2025); unfinished matches must be stored as "-:-".
                var expected = Server.StubServer.Season(endYear - 1).Select(m => m.Finished ? $"{m.Goals1}:{m.Goals2}" : "-:-");
                var spiele = db.Spiele.Include(s => s.SpieltagEntity).Where(s => s.SaisonEntity.EndYear == endYear)
                    .OrderBy(s => s.SpieltagEntity.Nummer).ThenBy(s => s.Id).ToList();
                Assert.Equal(expected, spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));
            }
        }

        // A second run must replace the current season, not add to it: 306 matches (34 matchdays
        // of 9) and an unchanged total.
        var count = cache.Spiele.Count();
        await updateService.Run();
        await TestData.WaitFor(() => cacheUpdated == 2);

        using (var db = new BundesligaDbContextSqlite(path))
        {
            Assert.Equal(306, db.Spiele.Count(s => s.SaisonEntity.EndYear == current));
            Assert.Equal(34, db.Spieltage.Count(s => s.SaisonEntity.EndYear == current));
            Assert.Equal(count, db.Spiele.Count());
        }
    }

    [Fact]
    public async Task A_later_download_of_a_season_replaces_the_earlier_one()
    {
        using var standIn = new StandIn();
        var context = new BundesligaDbContextSqlite(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"));
        var factory = new UpdateFactory(new SaisonRepositorySqlite(context), new VereinRepositorySqlite(context));

        // Both downloads are loaded under the key 2024, and GetSaison must return the 2023 matches
        // from the later one.
        factory.Load($"{standIn.Url}/api/getmatchdata/bl1/2022", 2024);
        factory.Load($"{standIn.Url}/api/getmatchdata/bl1/2023", 2024);
        var saison = await factory.GetSaison(2024);

        Assert.Equal(Server.StubServer.Season(2023).Select(m => $"{m.Goals1}:{m.Goals2}"), saison.Spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));
    }

    [Fact]
    public async Task A_season_gets_one_matchday_a_number_and_is_not_built_with_a_club_it_cannot_map()
    {
        var context = new BundesligaDbContextSqlite(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"));
        var factory = new UpdateFactory(new SaisonRepositorySqlite(context), new VereinRepositorySqlite(context));
        Match Match(int team1, int team2, DateTime kickOff) => new()
        {
            Group = new() { GroupID = 1, GroupName = "1. Spieltag" }, MatchDateTime = kickOff, Team1 = new() { TeamId = team1 }, Team2 = new() { TeamId = team2 }
        };

        // Both matches have GroupID 1, so they form a single matchday numbered 1, dated at the
        // first kickoff, 20:30, and holding 2 matches.
        factory.SaisonSpiele[2031] = [Match(40, 54, new DateTime(2030, 8, 23, 20, 30, 0)), Match(7, 6, new DateTime(2030, 8, 24, 15, 30, 0))];
        var saison = await factory.GetSaison(2031);

        Assert.Equal(new[] { "1 23.08.2030 20:30 2" }, saison.Spieltage.Select(s => $"{s.Nummer} {s.Datum:dd.MM.yyyy HH:mm} {s.Spiele.Count}"));

        // Team id 999 cannot be mapped, so GetSaison throws instead of building the season without
        // that match.
        factory.SaisonSpiele[2031].Add(Match(40, 999, new DateTime(2030, 8, 24, 18, 30, 0)));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => factory.GetSaison(2031));
    }
}
