/*
 * Checks the streaks and their quotas that StreakService finds for one club, and the tables and
 * game lists that SpieltagService builds for a matchday of a four-club season.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Wpf.Infrastructure.Domain;
using Data.Services;
using Infrastructure.Domain;

namespace Bundesliga.Tests;

public class StreakAndSpieltagTests
{
    private readonly Verein[] _vereine = TestData.Vereine(4);

    [Fact]
    public async Task Streaks_are_the_longest_runs_overall_at_home_and_away()
    {
        // club 1: W(h) W(a) W(h) D(a) L(h) L(a) D(h) W(a), and a game not yet played
        var saison = TestData.Saison(2020, _vereine,
            "1: 1-2 2:0", "2: 3-1 0:1", "3: 1-4 3:1", "4: 2-1 1:1", "5: 1-3 0:2", "6: 4-1 1:0", "7: 1-2 0:0", "8: 3-1 1:4", "9: 1-4 -:-");
        var streak = await new StreakService(new ErgebnisService()).GetStreak(_vereine[0], saison.Spiele);
        var tage = (IList<SpielViewItem> serie) => string.Join(",", serie.Select(s => s.Spiel.SpieltagEntity.Nummer));

        // The unplayed matchday 9 is ignored; wins run over matchdays 1 to 3 before the draw on 4.
        Assert.Equal("1,2,3", tage(streak.SiegeGesamt));
        // Unbeaten and winless runs both take draws, so matchday 4 closes the positive run 1-4 and
        // also opens the negative run 4-7.
        Assert.Equal("1,2,3,4", tage(streak.PositivGesamt));
        Assert.Equal("4,5,6,7", tage(streak.NegativGesamt));
        Assert.Equal("5,6", tage(streak.NiederlagenGesamt));
        // Home games fall on matchdays 1, 3, 5 and 7 and away games on 2, 4, 6 and 8, so home and
        // away runs skip the other kind.
        Assert.Equal("1,3", tage(streak.SiegHeim));
        Assert.Equal("5,7", tage(streak.NegativHeim));
        Assert.Equal("5", tage(streak.NiederlagenHeim));
        Assert.Equal("2", tage(streak.SiegGast));
        Assert.Equal("2,4", tage(streak.PositivGast));
        Assert.Equal("4,6", tage(streak.NegativGast));
        Assert.Equal("6", tage(streak.NiederlagenGast));

        Assert.Equal("3 - 1 - 0", streak.PositivGesamtQuote.Quote);
        // Goals of club 1 over matchdays 1-4: 2:0, 1:0 away, 3:1 and 1:1 away make 7 scored and 2
        // conceded.
        Assert.Equal("7 : 2", streak.PositivGesamtQuote.Torquote);
        Assert.Equal("0 - 2 - 2", streak.NegativGesamtQuote.Quote);
        // An empty run has no quota, so Quote is null.
        Assert.Null(new StreakQuote(_vereine[0], new List<SpielViewItem>()).Quote);
    }

    // four clubs, matchdays 1-3 first half, 4-6 second half
    private Saison Runden() => TestData.Saison(2020, _vereine,
        "1: 1-2 1:0", "1: 3-4 0:0", "2: 1-3 2:0", "2: 2-4 1:1", "3: 1-4 0:1", "3: 2-3 3:0",
        "4: 2-1 2:0", "4: 4-3 1:0", "5: 3-1 0:0", "5: 4-2 -:-", "6: 4-1 -:-", "6: 3-2 -:-");

    [Theory]
    [InlineData(true, false, false, "4:4:8 2:4:7 1:5:7 3:5:2")]
    [InlineData(false, true, false, "1:3:6 4:3:5 2:3:4 3:3:1")]
    [InlineData(false, false, true, "2:1:3 4:1:3 3:2:1 1:2:1")]
    public async Task Matchday_table_takes_the_first_half_the_second_half_or_both(bool beide, bool hinrunde, bool rueckrunde, string erwartet)
    {
        var service = new SpieltagService(new ErgebnisService(), new SpielSelektorService());
        var args = new SpielFilterArgs { ShowHinRueckResults = beide, ShowHinrundenResults = hinrunde, ShowRueckrundenResults = rueckrunde };

        // With both halves, matchday 6 counts every finished game through matchday 5: club 4 has
        // two wins and two draws, 8 points, and clubs 2 and 1 both have 7, club 2 leading on
        // difference, 6:2 against 3:3.
        var tabelle = await service.GetSpieltagTabelleByNumber(Runden(), 6, args);

        // The first half gives matchdays 1 to 3, three games each; the second gives 4 to 6, where
        // only 4 and 5 have results, so clubs 2 and 4 have one game and clubs 3 and 1 two.
        Assert.Equal(erwartet, string.Join(" ", tabelle.Select(t => $"{t.Tabellenstand.Verein.Id}:{t.Tabellenstand.Spiele}:{t.Tabellenstand.Punkte}")));
    }

    [Fact]
    public async Task Matchday_games_and_home_table_of_one_matchday()
    {
        var service = new SpieltagService(new ErgebnisService(), new SpielSelektorService());
        var saison = Runden();

        // Matchday 4 holds 2-1 2:0 and 4-3 1:0, listed in the order given.
        Assert.Equal(new[] { "2:0", "1:0" }, service.GetSpieltagSpieleByNumber(saison, 4).Select(s => s.Ergebnis.Replace(" ", "")));

        var heim = await service.GetSpieltagTabelleByNumber(saison, 2, new SpielFilterArgs { ShowAllResults = false, ShowHomeResults = true });
        // Home games through matchday 2: club 1 won both, club 2 drew 1:1 and club 3 drew 0:0,
        // club 2 ranking above club 3 on goals scored; club 4 had no home game.
        Assert.Equal("1:2:6 2:1:1 3:1:1 4:0:0", string.Join(" ", heim.Select(t => $"{t.Tabellenstand.Verein.Id}:{t.Tabellenstand.Spiele}:{t.Tabellenstand.Punkte}")));
    }
}
