using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Infrastructure
{
    public static class BundesligaHelper
    {
        /// <summary>
        /// Endjahr der laufenden Saison: eine Saison beginnt im Juli
        /// </summary>
        public static int GetCurrentSaisonEndYear()
        {
            var today = DateTime.Today;
            return today.Month >= 7 ? today.Year + 1 : today.Year;
        }

        /// <summary>
        /// Anzahl Spieltage der Saison: jeder Verein spielt zweimal gegen jeden anderen
        /// </summary>
        public static int GetMaxSpielttagNrOfSaison(Saison saison)
        {
            return (saison.SaisonVereine.Count - 1) * 2;
        }
    }
}
