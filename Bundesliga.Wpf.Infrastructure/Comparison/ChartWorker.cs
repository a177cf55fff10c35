/*
 * Turns a team's matches into chart points: 3 for a win, 0 for a draw and -3 for a loss. One
 * overload fills a given collection and returns a title with the counts, and the other returns a
 * fresh list with X positions. Matches whose goals do not parse as integers are left out of both.
 */
using Bundesliga.Interfaces.Domain;
using Infrastructure.Domain;
using System.Collections.ObjectModel;

namespace Comparison
{
    public class ChartWorker
    {
        /// <summary>
        /// The collection is cleared first, so it ends up holding only the points from this call;
        /// points get no X value here.
        /// </summary>
        public static string SetupSingleTrend(Collection<ChartSpiel> chartData, Verein verein, IEnumerable<Spiel> spiele, string titleTemplate)
        {
            chartData.Clear();

            foreach (var spiel in spiele)
            {
                var y = GetY(spiel, verein);

                // GetY returns -4 only for unparsable goals, so this drops unplayed matches from
                // the chart and from the counts.
                if (y > -4)
                {
                    var chartSpiel = new ChartSpiel(spiel) { Ergebnis = y };

                    chartData.Add(chartSpiel);
                }
            }

            // titleTemplate receives wins as {0}, draws as {1} and losses as {2}; for example,
            // points 3, 3, 0 and -3 give 2, 1 and 1.
            return string.Format(titleTemplate,
                chartData.Count(c => c.Ergebnis == 3),
                chartData.Count(c => c.Ergebnis == 0),
                chartData.Count(c => c.Ergebnis == -3));
        }

        /// <summary>
        /// Setup <see cref="ChartSpiel"/> instances for a <paramref name="verein"/>.
        /// </summary>
        /// <param name="verein">team</param>
        /// <param name="spiele">matches</param>
        /// <param name="invers">
        ///     Spiele-Reihenfolge von rechts->links oder links->rechts.
        /// </param>
        /// <returns>the list <see cref="ChartSpiel"/> items</returns>
        public static List<ChartSpiel> SetupSingleTrend(Verein verein, List<Spiel> spiele, bool invers = false)
        {
            List<ChartSpiel> chartData = [];

            if (invers)
            {
                // List.Reverse works in place, so the caller's list is also left in the reversed
                // order.
                spiele.Reverse();
            }

            for (int i = 0; i < spiele.Count; i++)
            {
                var spiel = spiele[i];

                var y = GetY(spiel, verein);

                if (y > -4)
                {
                    // X is the position in the whole list, counted from 1, so a skipped match
                    // leaves a gap: with the second of three matches unplayed, X takes the values
                    // 1 and 3.
                    var chartSpiel = new ChartSpiel(spiel) { Ergebnis = y, X = i + 1 };

                    chartData.Add(chartSpiel);
                }
            }

            return chartData;
        }

        /// <summary>
        /// Return Y value depending on the match result.
        /// </summary>
        /// <param name="spiel">match</param>
        /// <param name="verein">team</param>
        /// <returns>
        ///     <list type="bullet">
        ///     <item>3 = win</item>
        ///     <item>0 = draw</item>
        ///     <item>-3 = loose</item>
        ///     <item>-4 = match not or can't played</item>
        ///     </list>
        /// </returns>
        private static int GetY(Spiel spiel, Verein verein)
        {
            // Both goal strings must parse; otherwise control falls through to -4.
            if (int.TryParse(spiel.HeimTore, out int heim) && int.TryParse(spiel.GastTore, out int gast))
            {
                if (heim == gast)
                {
                    return 0;
                }
                // Any team that is not the home club is rated as the guest, with no check against
                // Spiel.GastVerein.
                if (spiel.HeimVerein == verein.Id)
                {
                    if (heim > gast)
                    {
                        return 3;
                    }
                    if (heim < gast)
                     {
                        return -3;
                    }
                }
                else
                {
                    if (heim < gast)
                    {
                        return 3;
                    }
                    if (heim > gast)
                    {
                        return -3;
                    }
                }
            }
            // Once both values parse and are unequal, one of the comparisons above always returns,
            // so -4 is reached only through a failed parse.
            return -4;
        }
    }
}
