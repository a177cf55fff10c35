using Bundesliga.DataServer.Sqlite;
using Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;
using Bundesliga.DataServer.Updater;
using Bundesliga.Infrastructure;
using Microsoft.EntityFrameworkCore;

namespace Bundesliga.Tests;

public class UpdateTests
{
    [Fact]
    public async Task Update_loads_every_season_from_the_last_complete_one_to_the_current_one_and_replaces_the_current_one()
    {
        using var standIn = new StandIn();
        Environment.SetEnvironmentVariable("OPENLIGADB_URL", standIn.Url + "/api");
        var path = Path.Combine(Path.GetTempPath(), $"bundesliga-{Guid.NewGuid()}.db");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Bundesliga.db"), path);

        var context = new BundesligaDbContextSqlite(path);
        var saisonRepository = new SaisonRepositorySqlite(context);
        var updateService = new UpdateService(new UpdateFactory(saisonRepository, new VereinRepositorySqlite(context)), saisonRepository);
        var cache = await TestData.Cache(context, updateService);
        var events = new List<string>();
        updateService.UpdateStarted += (s, e) => events.Add("started");
        updateService.UpdateFinished += (s, e) => events.Add("finished");
        var cacheUpdated = 0;
        cache.Updated += (s, e) => cacheUpdated++;
        var current = BundesligaHelper.GetCurrentSaisonEndYear();

        await updateService.Run();
        await TestData.WaitFor(() => cacheUpdated == 1);

        Assert.Equal(new[] { "started", "finished" }, events);
        Assert.Equal(Enumerable.Range(2025, current - 2024), cache.Saisons.Select(s => s.EndYear).Order());
        using (var db = new BundesligaDbContextSqlite(path))
        {
            foreach (var endYear in Enumerable.Range(2026, current - 2025))
            {
                var expected = Server.StubServer.Season(endYear - 1).Select(m => m.Finished ? $"{m.Goals1}:{m.Goals2}" : "-:-");
                var spiele = db.Spiele.Include(s => s.SpieltagEntity).Where(s => s.SaisonEntity.EndYear == endYear)
                    .OrderBy(s => s.SpieltagEntity.Nummer).ThenBy(s => s.Id).ToList();
                Assert.Equal(expected, spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));
            }
        }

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

        factory.Load($"{standIn.Url}/api/getmatchdata/bl1/2022", 2024);
        factory.Load($"{standIn.Url}/api/getmatchdata/bl1/2023", 2024);
        var saison = await factory.GetSaison(2024);

        Assert.Equal(Server.StubServer.Season(2023).Select(m => $"{m.Goals1}:{m.Goals2}"), saison.Spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));
    }
}
