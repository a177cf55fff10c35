/*
 * Collects twelve lists of game items for one club and turns any of them into a StreakQuote
 * summary when read. The lists fall into positive, negative, win and loss groups, and each group
 * is split into overall, home and away. The constructor starts every list empty. The Reset methods
 * clear the lists in nested groups: clearing the positive or negative group also clears the win or
 * loss group. StreakQuote formats a list's date span, its win-draw-loss count from
 * SpielHelper.GetBasisResultat, and the goals for and against from the club's point of view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;
using Infrastructure.Domain;


namespace Bundesliga.Wpf.Infrastructure.Domain
{
    public class Streak
    {
        public Verein Verein { get; }
        public IList<SpielViewItem> PositivGesamt { get; set; }
        public IList<SpielViewItem> PositivHeim { get; set; }
        public IList<SpielViewItem> PositivGast { get; set; }
        public IList<SpielViewItem> SiegeGesamt { get; set; }
        public IList<SpielViewItem> SiegHeim { get; set; }
        public IList<SpielViewItem> SiegGast { get; set; }

        public IList<SpielViewItem> NegativGesamt { get; set; }
        public IList<SpielViewItem> NegativHeim { get; set; }
        public IList<SpielViewItem> NegativGast { get; set; }
        public IList<SpielViewItem> NiederlagenGesamt { get; set; }
        public IList<SpielViewItem> NiederlagenHeim { get; set; }
        public IList<SpielViewItem> NiederlagenGast { get; set; }

        /// <summary>
        /// Each Quote getter builds a new StreakQuote from the current list on every read, so the
        /// summary follows later changes to the list or its replacement through the setter.
        /// </summary>
        public StreakQuote PositivGesamtQuote { get => new StreakQuote(Verein, PositivGesamt); }

        public StreakQuote PositivHeimQuote { get => new StreakQuote(Verein, PositivHeim); }

        public StreakQuote PositivGastQuote { get => new StreakQuote(Verein, PositivGast); }

        public StreakQuote SiegeGesamtQuote { get => new StreakQuote(Verein, SiegeGesamt); }

        public StreakQuote SiegHeimQuote { get => new StreakQuote(Verein, SiegHeim); }
        
        public StreakQuote SiegGastQuote { get => new StreakQuote(Verein, SiegGast); }

        public StreakQuote NegativGesamtQuote { get => new StreakQuote(Verein, NegativGesamt); }

        public StreakQuote NegativHeimQuote { get => new StreakQuote(Verein, NegativHeim); }

        public StreakQuote NegativGastQuote { get => new StreakQuote(Verein, NegativGast); }

        public StreakQuote NiederlagenGesamtQuote { get => new StreakQuote(Verein, NiederlagenGesamt); }

        public StreakQuote NiederlagenHeimQuote { get => new StreakQuote(Verein, NiederlagenHeim); }

        public StreakQuote NiederlagenGastQuote { get => new StreakQuote(Verein, NiederlagenGast); }


        public Streak(Verein verein)
        {
            Verein = verein;
            PositivGesamt = new List<SpielViewItem>();
            NegativGesamt = new List<SpielViewItem>();
            PositivHeim = new List<SpielViewItem>();
            PositivGast = new List<SpielViewItem>();
            NegativHeim = new List<SpielViewItem>();
            NegativGast = new List<SpielViewItem>();
            SiegeGesamt = new List<SpielViewItem>();
            SiegHeim = new List<SpielViewItem>();
            SiegGast = new List<SpielViewItem>();            
            NiederlagenGesamt = new List<SpielViewItem>();
            NiederlagenHeim = new List<SpielViewItem>();
            NiederlagenGast = new List<SpielViewItem>();
        }

        /// <summary>
        /// ResetPositiv and ResetNegativ also clear the win and loss lists, so all twelve lists end
        /// up empty.
        /// </summary>
        public void Reset()
        {
            ResetPositiv();
            ResetNegativ();
        }

        /// <summary>
        /// ResetSieg on its own leaves the positive lists untouched, while this method clears both.
        /// </summary>
        public void ResetPositiv()
        {
            PositivGesamt.Clear();
            PositivHeim.Clear();
            PositivGast.Clear();
            ResetSieg();
        }

        public void ResetSieg()
        {
            SiegeGesamt.Clear();
            SiegHeim.Clear();
            SiegGast.Clear();
        }

        public void ResetNegativ()
        {
            NegativGesamt.Clear();
            NegativHeim.Clear();
            NegativGast.Clear();
            ResetNiederlagen();
        }

        public void ResetNiederlagen()
        {
            NiederlagenGesamt.Clear();
            NiederlagenHeim.Clear();
            NiederlagenGast.Clear();
        }
    }

    /// <summary>
    /// Holds three display strings for one list of games; for an empty list all three stay null.
    /// </summary>
    public class StreakQuote
    {
        public string Dauer { get; }

        public string Quote { get; }

        public string Torquote { get; }

        public StreakQuote(Verein verein, IList<SpielViewItem> serie)
        {
            if (serie.Count > 0)
            {
                // The span uses the first and last items in list order, not the earliest and
                // latest dates, so it follows the order the caller put the games in.
                Dauer = $"{serie.First().Spielzeitpunkt.ToShortDateString()} bis {serie.Last().Spielzeitpunkt.ToShortDateString()}";
                Quote = GetQuote(verein, serie);
                // Goals for add the home goals where the club plays at home to the away goals
                // where it plays away; goals against add the other side of each game. Example: a
                // 2:1 home game and a 1:3 away game give "5 : 2". Each score string goes through
                // int.Parse, so it must hold an integer or a FormatException ends construction.
                Torquote = $"{serie.Where(x => x.Spiel.HeimVerein == verein.Id).Sum(y => int.Parse(y.Spiel.HeimTore)) + serie.Where(x => x.Spiel.GastVerein == verein.Id).Sum(y => int.Parse(y.Spiel.GastTore))} : {serie.Where(x => x.Spiel.HeimVerein != verein.Id).Sum(y => int.Parse(y.Spiel.HeimTore)) + serie.Where(x => x.Spiel.GastVerein != verein.Id).Sum(y => int.Parse(y.Spiel.GastTore))}";
            }
        }

        /// <summary>
        /// Counts each game's result for the club and returns "wins - draws - losses", for example
        /// "2 - 1 - 0" for two wins and a draw; any other Resultat value throws
        /// InvalidOperationException.
        /// </summary>
        private string GetQuote(Verein verein, IList<SpielViewItem> serie)
        {
            var siege = 0;
            var unentschieden = 0;
            var niederlagen = 0;
            foreach(var item in serie)
            {
                var resultat = SpielHelper.GetBasisResultat(verein, item.Spiel);
                if (resultat == Resultat.Sieg)
                {
                    siege++;
                    continue;
                }
                if (resultat == Resultat.Unentschieden)
                {
                    unentschieden++;
                    continue;
                }
                if (resultat == Resultat.Niederlage)
                {
                    niederlagen++;
                    continue;
                }
                throw new InvalidOperationException();
            }
            return $"{siege} - {unentschieden} - {niederlagen}";
        }
    }
}
