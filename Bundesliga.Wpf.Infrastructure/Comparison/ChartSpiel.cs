/*
 * Holds one chart point for a match: the Y rating and X position set by ChartWorker, plus the
 * matchday number and a two-line text of date and match read from the wrapped entity.
 */
using Bundesliga.Interfaces.Domain;
using System.Globalization;

namespace Comparison
{
    /// <param name="spiel">DB entity</param>
    public class ChartSpiel(Spiel spiel)
    {
        /// <summary>
        /// DB-Entität.
        /// </summary>
        public Spiel Spiel { get; set; } = spiel;

        /// <summary>
        /// Y value.<br/>
        /// Set by <see cref="ChartWorker.SetupSingleTrend(Bundesliga.Interfaces.Domain.Verein, System.Collections.Generic.List{Bundesliga.Interfaces.Domain.Spiel}, bool)"/>.
        /// </summary>
        public int Ergebnis { get; set; }

        /// <summary>
        /// X Value. Set by <see cref="ChartWorker.SetupSingleTrend(Bundesliga.Interfaces.Domain.Verein, System.Collections.Generic.List{Bundesliga.Interfaces.Domain.Spiel}, bool)"/>.
        /// </summary>
        public int X { get; set; }

        public int SpieltagNummer
        {
            get
            {
                // The matchday number is read from the matchday entity that is linked to the
                // match.
                return Spiel.SpieltagEntity.Nummer;
            }
        }

        public override string ToString()
        {
            // The first line holds the matchday date, read back with the German culture, and the
            // second line holds the match's own text.
            return DateTime.Parse(Spiel.SpieltagEntity.Datum.ToString(), new CultureInfo("de-DE"))
                + Environment.NewLine + Spiel.ToString();
        }
    }
}
