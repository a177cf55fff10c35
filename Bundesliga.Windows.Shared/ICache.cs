using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Windows.Shared
{
    /// <summary>
    /// definiert den Zugriff auf die InMemory-Datenbank
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// alle Saisons
        /// </summary>
        IEnumerable<Saison> Saisons { get; }

        /// <summary>
        /// alle Spieltage
        /// </summary>
        IEnumerable<Spieltag> Spieltage { get; }

        /// <summary>
        /// alle Vereine
        /// </summary>
        IEnumerable<Verein> Vereine { get; }

        /// <summary>
        /// alle Spiele
        /// </summary>
        IEnumerable<Spiel> Spiele { get; }

        /// <summary>
        /// die aktuell ausgewählte Saison
        /// </summary>
        Saison CurrentSaison { get; set; }

        /// <summary>
        /// Event wird aufgerufen wenn Datenbank aktualisiert ist
        /// </summary>
        EventHandler Updated { get; set; }

        Task Update();

        Saison GetFirstSaison();

        Saison GetMaxSaison();

        /// <summary>
        /// alle Saisons eines Vereins
        /// </summary>
        /// <param name="desc">absteigend sortiert, wenn false aufsteigend sortiert</param>
        IEnumerable<Saison> GetSaisonsByClub(Verein verein, bool desc = true);

        /// <summary>
        /// alle Spiele einer Saison
        /// default: alle Spiele / auch noch nicht stattgefundene
        /// wenn verein = null / dann alle Spiele der Saison
        /// wenn Verein angegeben / dann alle Spiele des Vereins in der Saison
        /// wenn filterArgs == null / dann alle Spiele
        /// </summary>
        IEnumerable<Spiel> GetSaisonSpiele(Saison saison, Verein verein = null, bool asc = true, SpielFilterBaseArgs spielfilterArgs = null);

        /// <summary>
        /// alle Spiele zweier Vereine in der Heim bzw. Auswaertsbegegnung
        /// </summary>
        /// <param name="compareWithGegner">die Spiele der beiden Vereine gegeneinander</param>
        IEnumerable<Spiel> GetSpiele(
            Verein heimVerein,
            Verein gastVerein,
            SpielFokus spielfokus,
            bool finished = true,
            bool asc = true,
            bool compareWithGegner = true);

        /// <summary>
        /// alle abgeschlossene Spiele einer Saison
        /// </summary>
        /// <param name="verein">wenn null alle Spiele dieser Saison, sonst die des Vereins</param>
        /// <param name="asc">aufsteigend sortieren</param>
        IEnumerable<Spiel> GetSaisonSpieleCompleted(Saison saison, Verein verein = null, bool asc = true);

        /// <summary>
        /// Gibt alle Spiele eines Vereins zurück
        /// </summary>
        IEnumerable<Spiel> GetAllSpieleOfVerein(Verein verein, bool completed = false);

        /// <returns>
        /// alle abgeschlossene Spiele 
        /// </returns>
        IEnumerable<Spiel> GetAllSpieleCompleted();

        /// <summary>
        /// Gibt alle Vereine in der spezifizierten Saison zurück
        /// (vereine werden in Folge nicht in allen Sasions gespielt)
        /// </summary>
        IEnumerable<Verein> GetVereineOfSaison(Saison saison);

        bool IsSaisonComplete(Saison saison);

        bool IsMaxSaisonComplete();
    }
}
