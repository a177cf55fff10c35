/*
 * Provides static rating helpers for matches: it maps two flags to a focus on home wins, guest
 * wins or draws, and it rates a finished match as a win, draw or loss for one team, or as unknown
 * when the goals are still placeholders.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;
using System;

namespace Bundesliga.Wpf.Infrastructure
{
    public class SpielHelper
    {
        public static SpielFokus GetSpielFokus(bool home, bool guest)
        {
            // Neither flag gives Draws and only guest gives Guests; home gives Homes whether or
            // not guest is also set.
            return !home && !guest ? SpielFokus.Draws : !home ? SpielFokus.Guests : SpielFokus.Homes;
        }

        /// <summary>
        /// Rates a match from the view of a team.
        /// </summary>
        /// <param name="verein">team</param>
        /// <param name="spiel">match</param>
        /// <returns>result status: win (12) | loss (48) | draw (3) | unknown (0)</returns>
        /// <exception cref="InvalidOperationException">team takes no part in the match</exception>
        public static Resultat GetBasisResultat(Verein verein, Spiel spiel)
        {
            // "-" marks goals not yet known; int.Parse below throws FormatException for any other
            // text that is not a number.
            if (spiel.HeimTore == "-" || spiel.GastTore == "-")
            {
                return Resultat.Unbekannt;
            }

            var heim = int.Parse(spiel.HeimTore);
            var gast = int.Parse(spiel.GastTore);

            // A draw is returned before the team's part in the match is checked, so a team that
            // did not play still gets Unentschieden for a drawn match.
            if (heim == gast)
            {
                return Resultat.Unentschieden;
            }

            if (verein.Id == spiel.HeimVerein)
            {
                return heim > gast ? Resultat.Sieg : Resultat.Niederlage;
            }

            if (verein.Id == spiel.GastVerein)
            {
                return gast > heim ? Resultat.Sieg : Resultat.Niederlage;
            }

            // This is reached only for a decided match in which the team is neither home nor
            // guest.
            throw new InvalidOperationException();
        }
    }
}
