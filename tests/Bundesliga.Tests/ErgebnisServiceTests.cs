/*
 * Runs ErgebnisService directly on seasons built in memory: the table for all, home or away games,
 * the points rule by season, the order of results from one side's view, and the rating of a single
 * game for one club.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Data.Services;

namespace Bundesliga.Tests;

public class ErgebnisServiceTests
{
    private readonly IErgebnisService _service = new ErgebnisService();
    private readonly Verein[] _vereine = TestData.Vereine(3);

    /// <summary>
    /// Club 1 beats club 2 2:0, club 3 and club 1 draw 1:1, club 3 wins 0:3 at club 2, and club 2
    /// against club 1 is not yet played.
    /// </summary>
    private Saison Saison(int endYear) => TestData.Saison(endYear, _vereine,
        "1: 1-2 2:0", "2: 3-1 1:1", "3: 2-3 0:3", "4: 2-1 -:-");

    private static string Tabelle(IEnumerable<Tabellenstand> tabelle) =>
        string.Join(" | ", tabelle.Select(t => $"{t.Rang} {t.Verein.Id} {t.Spiele} {t.Siege}-{t.Unentschieden}-{t.Niederlagen} {t.ToreErzielt}:{t.Gegentore} {t.TorDifferenz} {t.Punkte}"));

    [Fact]
    public async Task Table_counts_finished_games_and_ranks_by_points_difference_and_goals()
    {
        var tabelle = await _service.GetTabelle(Saison(1995).Spiele, SpielFokus.Gesamt);

        // Clubs 3 and 1 each have a win and a draw; 1995 still gives 2 points a win, so each has
        // 3, and club 3 leads on difference, 4:1 (+3) against 3:1 (+2); club 2 lost both, 0:5, and
        // the unplayed game counts for nobody.
        Assert.Equal("1. 3 2 1-1-0 4:1 3 3 | 2. 1 2 1-1-0 3:1 2 3 | 3. 2 2 0-0-2 0:5 -5 0", Tabelle(tabelle));
    }

    [Fact]
    public async Task Home_and_away_foci_count_only_home_or_away_games()
    {
        var spiele = Saison(1995).Spiele;

        // Home games only: club 1 won 2:0, club 3 drew 1:1 and club 2 lost 0:3; away: club 3 won
        // 3:0, club 1 drew 1:1 and club 2 lost 0:2.
        Assert.Equal("1. 1 1 1-0-0 2:0 2 2 | 2. 3 1 0-1-0 1:1 0 1 | 3. 2 1 0-0-1 0:3 -3 0",
            Tabelle(await _service.GetTabelle(spiele, SpielFokus.HeimStats)));
        Assert.Equal("1. 3 1 1-0-0 3:0 3 2 | 2. 1 1 0-1-0 1:1 0 1 | 3. 2 1 0-0-1 0:2 -2 0",
            Tabelle(await _service.GetTabelle(spiele, SpielFokus.Auswaerts)));
        Assert.Equal(Tabelle(await _service.GetTabelle(spiele, SpielFokus.Gesamt)),
            Tabelle(await _service.GetTabelle(spiele, SpielFokus.Alle)));
    }

    [Fact]
    public async Task A_win_gives_two_points_before_1995_96_and_three_from_then_or_under_todays_rule()
    {
        var punkte = async (IEnumerable<Spiel> spiele, HistorienFokus fokus) =>
            (await _service.GetTabelle(spiele, SpielFokus.Gesamt, fokus)).Single(t => t.Verein.Id == 1).Punkte;

        // Club 1 has one win and one draw: 2+1 in the season ending 1995, 3+1 in the season ending
        // 1996, 3+1 under today's rule, and 3+4 when both seasons are summed, each under its own
        // rule.
        Assert.Equal(3, await punkte(Saison(1995).Spiele, HistorienFokus.SaisonFokus));
        Assert.Equal(4, await punkte(Saison(1996).Spiele, HistorienFokus.SaisonFokus));
        Assert.Equal(4, await punkte(Saison(1995).Spiele, HistorienFokus.Heutigen));
        Assert.Equal(7, await punkte(Saison(1995).Spiele.Concat(Saison(1996).Spiele), HistorienFokus.InsgesamtHistory));
    }

    [Fact]
    public async Task Sorted_results_give_the_best_and_worst_home_and_away_games()
    {
        var saison = TestData.Saison(2020, _vereine,
            "1: 1-2 5:0", "2: 1-3 1:0", "3: 1-2 0:3", "4: 1-3 2:2", "5: 2-1 1:3", "6: 3-1 4:0", "7: 2-1 0:2");
        var heim = saison.Spiele.Where(s => s.HeimVerein == 1).ToList();
        var gast = saison.Spiele.Where(s => s.GastVerein == 1).ToList();
        var text = (IEnumerable<Spiel> spiele) => string.Join(" ", spiele.Select(s => $"{s.HeimTore}:{s.GastTore}"));

        // Club 1's home games sorted for the home side by goal difference, +5, +1, 0, -3; the
        // guest focus turns the order round.
        Assert.Equal("5:0 1:0 2:2 0:3", text(await _service.GetSortedResults(heim, SpielFokus.Heim)));
        Assert.Equal("0:3 2:2 1:0 5:0", text(await _service.GetSortedResults(heim, SpielFokus.Gast)));
        // Club 1's away games for the guest side: 1:3 and 0:2 are each +2 and 4:0 is -4; for the
        // home side 4:0 leads with +4.
        Assert.Equal("1:3 0:2 4:0", text(await _service.GetSortedResults(gast, SpielFokus.Gast)));
        Assert.Equal("4:0 1:3 0:2", text(await _service.GetSortedResults(gast, SpielFokus.Heim)));
    }

    [Fact]
    public async Task Resultat_rates_a_game_from_either_side()
    {
        var spiele = Saison(1995).Spiele.ToList();

        // The first game, 2:0 for club 1 at home, rated for its winner and its loser.
        Assert.Equal(Resultat.Heimsieg_H, await _service.GetResultat(_vereine[0], spiele[0]));
        Assert.Equal(Resultat.Auswärtssieg_A, await _service.GetResultat(_vereine[1], spiele[0]));
        Assert.Equal(Resultat.HeimpartieUnentschieden_A, await _service.GetResultat(_vereine[0], spiele[1]));
        // Club 3's 0:3 win at club 2 rates as Heimsieg_A.
        Assert.Equal(Resultat.Heimsieg_A, await _service.GetResultat(_vereine[2], spiele[2]));
        // The fourth game has no score yet.
        Assert.Equal(Resultat.Ausstehend, await _service.GetResultat(_vereine[0], spiele[3]));
        // Club 3 takes no part in the first game, so rating it for club 3 throws.
        await Assert.ThrowsAsync<InvalidOperationException>(() => _service.GetResultat(_vereine[2], spiele[0]));
    }
}
