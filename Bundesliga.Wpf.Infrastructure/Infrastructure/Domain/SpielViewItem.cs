/*
 * Wraps one match for display, giving data bindings the matchday time as a DateTime and as text,
 * the small crests of both clubs and the score as one string. Crests are looked up by club ID in
 * the VereinsWappen table and converted through ImageProvider on every read.
 */
using Bundesliga.Interfaces.Domain;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace Infrastructure.Domain
{
    /// <summary>
    /// Anzeige-Wrapper für ein Spiel.
    /// </summary>
    /// <param name="spiel">Spiel-Instanz</param>
    public class SpielViewItem(Spiel spiel)
    {
        /// <summary>
        /// Spiel-Instanz
        /// </summary>
        public Spiel Spiel { get; } = spiel;

        /// <summary>
        /// TerminFormatiert - Formatierter Spielzeitpunkt ("G" = "General DateTime pattern").
        /// </summary>
        public string SpielzeitpunktFormatiert
        {
            get
            {
                // "G" is the general pattern of the current culture: short date followed by long
                // time.
                return Spielzeitpunkt.ToString("G");
            }
        }

        /// <summary>
        /// Termin der Begegnung
        /// </summary>
        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "<Pending>")]
        public DateTime Spielzeitpunkt
        {
            get
            {
                // The time comes from the matchday entity, not from the match, so every match of
                // one matchday shows the same time.
                return Spiel.SpieltagEntity.Datum;
            }
        }

        /// <summary>
        /// Wappen (Logo) des Heim-Vereins
        /// </summary>
        public ImageSource HeimWappen
        {
            get
            {
                // Spiel.HeimVerein is used as a key into VereinsWappen.Logos, whose indexer throws
                // KeyNotFoundException for an ID that has no entry.
                return Bundesliga.Wpf.Infrastructure.Extensions.ImageProvider.ToImageSource(Bundesliga.Wpf.Infrastructure.VereinsWappen.Logos[Spiel.HeimVerein].Small);
            }
        }

        /// <summary>
        /// Wappen (Logo) des Gast-Vereins
        /// </summary>
        public ImageSource GastWappen
        {
            get
            {
                // Same lookup as the home crest, keyed by Spiel.GastVerein.
                return Bundesliga.Wpf.Infrastructure.Extensions.ImageProvider.ToImageSource(Bundesliga.Wpf.Infrastructure.VereinsWappen.Logos[Spiel.GastVerein].Small);
            }
        }

        /// <summary>
        /// Spielergebnis
        /// </summary>
        public string Ergebnis
        {
            get
            {
                // The goals are strings and are joined unchanged, so 2 and 1 give "2 : 1" and a
                // placeholder such as "-" shows as "- : -".
                return Spiel.HeimTore + " : " + Spiel.GastTore;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Spiel.ToString();
        }
    }
}
