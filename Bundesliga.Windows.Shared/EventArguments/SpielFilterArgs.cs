using System;

namespace Bundesliga.Windows.Shared.EventArguments
{
    /// <summary>
    /// definiert die Argumente für den SpielSelektorService
    /// </summary>
    public class SpielFilterBaseArgs : EventArgs
    {
        public SpielFilterBaseArgs()
        {
            ShowAllResults = true;
            // per default alle Partien anzeigen

        }
        /// <summary>
        /// AllResults alle Spiele anzeigen
        /// true zeigt alle Spiele an
        /// false zeigt nur abgeschlossene Spiele an
        /// </summary>
        public bool ShowAllResults { get; set; }

        /// <summary>
        /// welche Spiele mit Heimbeteiligung einbeziehen
        /// </summary>
        public bool ShowHomeResults { get; set; }
        /// <summary>
        /// welche Spiele mit Gastbeteiligung einbeziehen
        /// </summary>
        public bool ShowGuestResults { get; set; }
    }

    public class SpielFilterArgs : SpielFilterBaseArgs
    {
        public SpielFilterArgs()
        {

            ShowHinRueckResults = true;
            // per default Hin- und Rueckrunde anzeigen

    }
        /// <summary>
    /// welche Spiele mit Hin- und Rueckrunde einbeziehen
    /// wenn beide true dann alle Spiele einbeziehen
    ///wenn eins false dann nur dass andere das eingeschaltet ist
    /// </summary>
        public bool ShowHinRueckResults { get; set; }

        public bool ShowHinrundenResults { get; set; }

        public bool ShowRueckrundenResults { get; set; }
    }

}
