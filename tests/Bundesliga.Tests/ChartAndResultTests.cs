/*
 * Checks the trend points drawn for one club and the comparer that lets results with equal goals
 * share one dictionary key.
 */
using System.Collections.ObjectModel;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.Domain;
using Comparison;

namespace Bundesliga.Tests;

public class ChartAndResultTests
{
    [Fact]
    public void Trend_rates_wins_draws_and_defeats_and_skips_games_not_played()
    {
        var vereine = TestData.Vereine(3);
        var spiele = TestData.Saison(2020, vereine, "1: 1-2 2:0", "2: 3-1 -:-", "3: 2-1 3:1", "4: 3-1 0:2", "5: 1-3 1:1").Spiele.ToList();
        var chartData = new Collection<ChartSpiel>();

        var titel = ChartWorker.SetupSingleTrend(chartData, vereine[0], spiele, "Gesamtbilanz ({0}-{1}-{2})");

        Assert.Equal("Gesamtbilanz (2-1-1)", titel);
        // Club 1 won matchday 1, lost 3:1 away on matchday 3, won 0:2 away on matchday 4 and drew
        // matchday 5, giving 3, -3, 3, 0 with the unplayed matchday 2 left out.
        Assert.Equal(new[] { 3, -3, 3, 0 }, chartData.Select(c => c.Ergebnis));

        var punkte = ChartWorker.SetupSingleTrend(vereine[0], spiele, invers: true);

        // invers takes the games newest first; X still counts the unplayed game as a position, so
        // the values run 1, 2, 3, 5 with 4 missing.
        Assert.Equal(new[] { (1, 0), (2, 3), (3, -3), (5, 3) }, punkte.Select(c => (c.X, c.Ergebnis)));
    }

    [Fact]
    public void Results_with_the_same_goals_count_as_one_key()
    {
        var counts = new Dictionary<Result, int>(new ResultEqualityComparer());
        foreach (var (heim, gast) in new[] { ("2", "1"), ("1", "2"), ("2", "1"), ("0", "0") })
        {
            var result = new Result(heim, gast);
            counts[result] = counts.TryGetValue(result, out var count) ? count + 1 : 1;
        }

        // Four results give three keys: 2:1 and 1:2 stay apart, so the order of the goals matters.
        Assert.Equal(3, counts.Count);
        Assert.Equal(2, counts[new Result("2", "1")]);
        Assert.Equal(1, counts[new Result("1", "2")]);
    }
}
