/*
 * Builds small SQLite databases, loads them through the cache or straight through the SQLite
 * context, and checks what the queries return. The first test fills three seasons for three clubs,
 * with unplayed games in 2020, and traces each cache query against those rows. The second opens a
 * database that holds only clubs and checks how the repositories answer for ids and matchdays that
 * are absent.
 */
using Bundesliga.DataServer.Sqlite;
using Bundesliga.DataServer.Sqlite.Repositories.DbContextSqlite;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared.EventArguments;
using Microsoft.EntityFrameworkCore;

namespace Bundesliga.Tests;

public class CacheTests
{
    [Fact]
    public async Task Cache_answers_the_queries_of_the_views_from_the_database()
    {
        var vereine = TestData.Vereine(3);
        // Each string reads matchday, home club-guest club, then the score, and -:- marks a game
        // not yet played; 2020 ends with two such games and 2021 has a single finished one.
        var path = TestData.Database(vereine,
            TestData.Saison(2019, vereine, "1: 1-2 2:0", "2: 2-1 1:1", "3: 3-1 0:4", "4: 1-3 3:3", "5: 2-3 1:0", "6: 3-2 0:0"),
            TestData.Saison(2020, vereine, "1: 1-2 1:0", "2: 2-1 0:2", "3: 1-3 -:-", "4: 3-2 -:-"),
            TestData.Saison(2021, vereine, "1: 1-2 3:1"));
        var cache = await TestData.Cache(new BundesligaDbContextSqlite(path));
        var (bayern, zwei, drei) = (cache.Vereine.Single(v => v.Id == 1), cache.Vereine.Single(v => v.Id == 2), cache.Vereine.Single(v => v.Id == 3));
        var s2019 = cache.Saisons.Single(s => s.EndYear == 2019);
        var s2020 = cache.Saisons.Single(s => s.EndYear == 2020);
        var ergebnisse = (IEnumerable<Bundesliga.Interfaces.Domain.Spiel> spiele) => string.Join(" ", spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));

        Assert.Equal(2021, cache.CurrentSaison.EndYear);
        Assert.Equal(2019, cache.GetFirstSaison().EndYear);
        // Club 1 plays in every season and the list comes newest first; with false the order turns
        // to oldest first, and club 3 has no 2021 because it has no game there.
        Assert.Equal(new[] { 2021, 2020, 2019 }, cache.GetSaisonsByClub(bayern).Select(s => s.EndYear));
        Assert.Equal(new[] { 2019, 2020 }, cache.GetSaisonsByClub(drei, false).Select(s => s.EndYear));

        Assert.Equal("2:0 1:1 0:4 3:3", ergebnisse(cache.GetSaisonSpiele(s2019, bayern)));
        Assert.Equal("2:0 3:3", ergebnisse(cache.GetSaisonSpiele(s2019, bayern, true, new SpielFilterBaseArgs { ShowAllResults = false, ShowHomeResults = true })));
        // With false the guest games come in falling matchday order: matchday 3 (0:4) before
        // matchday 2 (1:1).
        Assert.Equal("0:4 1:1", ergebnisse(cache.GetSaisonSpiele(s2019, bayern, false, new SpielFilterBaseArgs { ShowAllResults = false, ShowGuestResults = true })));
        Assert.Equal(6, cache.GetSaisonSpiele(s2019).Count());

        // Across seasons, club 1 at home to club 2: 2019 matchday 1 (2:0), 2020 matchday 1 (1:0),
        // 2021 matchday 1 (3:1); only finished games count unless finished is false.
        Assert.Equal("2:0 1:0 3:1", ergebnisse(cache.GetSpiele(bayern, zwei, SpielFokus.Heim)));
        Assert.Equal("1:1 0:2", ergebnisse(cache.GetSpiele(bayern, zwei, SpielFokus.Gast)));
        Assert.Equal("2:0 1:1 1:0 0:2 3:1", ergebnisse(cache.GetSpiele(bayern, zwei, SpielFokus.Alle)));
        // finished: false keeps the pending 2020 game of matchday 3, shown as -:-.
        Assert.Equal("3:3 -:-", ergebnisse(cache.GetSpiele(bayern, drei, SpielFokus.Heim, finished: false)));

        // Club 1 has four games in 2019, three in 2020 and one in 2021, eight in all; true leaves
        // out the unplayed 2020 game, giving seven.
        Assert.Equal(8, cache.GetAllSpieleOfVerein(bayern).Count());
        Assert.Equal(7, cache.GetAllSpieleOfVerein(bayern, true).Count());
        Assert.Equal(2, cache.GetSaisonSpieleCompleted(s2020).Count());
        Assert.Equal(new[] { 1, 2, 3 }, cache.GetVereineOfSaison(s2020).Select(v => v.Id).Order());
        Assert.True(cache.IsSaisonComplete(s2019));
        Assert.False(cache.IsSaisonComplete(s2020));
        // The only 2021 game is finished, so the newest season counts as complete although 2020 is
        // not.
        Assert.True(cache.IsMaxSaisonComplete());
        // Six finished games in 2019, two in 2020 and one in 2021 make nine.
        Assert.Equal(9, cache.GetAllSpieleCompleted().Count());
    }

    [Fact]
    public async Task The_context_built_from_options_reads_the_database_they_name_and_its_repositories_answer_for_missing_rows()
    {
        var path = TestData.Database(TestData.Vereine(3));
        // The context is built from options that name the file, not from the path as in the other
        // tests.
        var context = new BundesligaDbContextSqlite(new DbContextOptionsBuilder<BundesligaDbContextSqlite>().UseSqlite("Filename=" + path).Options, null);
        var vereinRepository = new VereinRepositorySqlite(context);

        Assert.Equal(3, (await vereinRepository.GetAll()).Count());
        // There is no club 4 among three, so Delete reports zero rows removed.
        Assert.Equal(0, await vereinRepository.Delete(4));
        // The database holds clubs only, so there is no matchday and the maximum is null.
        Assert.Null(await new SpieltagRepositorySqlite(context).GetMaxSpieltag());
    }
}
