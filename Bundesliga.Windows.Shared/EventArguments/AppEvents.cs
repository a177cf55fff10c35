/*
 * Defines EventArgs subclasses whose values are fixed in the constructor: a flag for
 * initialization, a flag for showing a loading spinner, a season with an optional focused match
 * day, and a club paired with a season.
 */
using System;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Windows.Shared.EventArguments
{
    public class AppInitArgs : EventArgs
    {
        public AppInitArgs(bool isInitialized)
        {
            IsInitialized = isInitialized;
        }

        public bool IsInitialized { get; }
    }

    public class LoadingSpinnerArgs : EventArgs
    {
        public LoadingSpinnerArgs(bool showLoadingSpinner)
        {
            ShowLoadingSpinner = showLoadingSpinner;
        }

        public bool ShowLoadingSpinner { get; }
    }

    /// <summary>
    /// Spieltag: auf welchen Spieltag soll fokussiert werden
    /// wenn null dann auf letzten Spieltag
    /// </summary>
    public class SpieltagViewEventArgs : EventArgs
    {
        public SpieltagViewEventArgs(Saison saison, int? focusedSpieltagNummer = null)
        {
            Saison = saison;
            FocusedSpieltagNummer = focusedSpieltagNummer;
        }

        public Saison Saison { get; }
        /// <summary>
        /// Unlike every other property here, this one has a public setter, so a receiver can change
        /// the focused match day after the event is raised.
        /// </summary>
        public int? FocusedSpieltagNummer { get; set; }
    }

    public class ClubArgs : EventArgs
    {
        public ClubArgs(Verein verein, Saison saison)
        {
            Verein = verein;
            Saison = saison;
        }

        public Verein Verein { get; }
        public Saison Saison { get; }
    }
}
