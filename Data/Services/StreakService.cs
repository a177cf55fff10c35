/*
 * Finds a club's longest runs of consecutive results, overall, home and away, by walking its
 * completed games in date order. A scratch Streak holds each run still going, and a second Streak
 * keeps the longest seen. Whenever a result ends a run, Check copies the running list into the
 * kept one if it is strictly longer, and then the running list is cleared. The result flags
 * fetched from the result service decide which runs end and which grow. After the loop every run
 * is checked once more, because runs still open at the last game were never compared.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Wpf.Infrastructure.Domain;
using Bundesliga.Wpf.Infrastructure.Services;
using Infrastructure.Domain;

namespace Data.Services;

public class StreakService : IStreakService
{
    private readonly IErgebnisService _ergebnisService;

    public StreakService(IErgebnisService ergebnisService)
    {
        _ergebnisService = ergebnisService;
    }

    /// <summary>
    /// The lists hold SpielViewItem wrappers, so the kept runs carry the games themselves in the
    /// order they were played.
    /// </summary>
    public async Task<Streak> GetStreak(Verein verein, IEnumerable<Spiel> spiele)
    {
        var streak = new Streak(verein);
        var tmpStreak = new Streak(verein);

        // Only completed games the club took part in count. OrderBy is stable, so games sharing a
        // matchday date keep their input order.
        var spieleItems = spiele.Where(
            spiel => (spiel.HeimVerein == verein.Id || spiel.GastVerein == verein.Id) && spiel.IsCompleted
        ).OrderBy(v => v.SpieltagEntity.Datum).Select(x => new SpielViewItem(x));

        foreach (var spiel in spieleItems)
        {
            // Flags are tested in a fixed order, so a result carrying flags from several branches
            // goes to the first branch that matches.
            var result = await _ergebnisService.GetResultat(verein, spiel.Spiel);
            if (result.HasFlag(Resultat.Negativ) || result.HasFlag(Resultat.Niederlage))
            {
                // Each run is compared before it is cleared; swapping the two steps would lose the
                // run ending here. The copy is a new list, so the later Clear on the scratch list
                // leaves the kept one intact.
                Check(streak.NegativGesamt, tmpStreak.NegativGesamt, () => streak.NegativGesamt = new List<SpielViewItem>(tmpStreak.NegativGesamt));
                tmpStreak.NegativGesamt.Clear();
                Check(streak.NiederlagenGesamt, tmpStreak.NiederlagenGesamt, () => streak.NiederlagenGesamt = new List<SpielViewItem>(tmpStreak.NiederlagenGesamt));
                tmpStreak.NiederlagenGesamt.Clear();

                // Under Negativ or Niederlage flags the code grows the PositivGesamt and
                // SiegeGesamt runs; the branch for Positiv or Sieg does the mirror image.
                tmpStreak.PositivGesamt.Add(spiel);
                tmpStreak.SiegeGesamt.Add(spiel);

                // Negativ alone selects the Heim lists and Niederlage the Gast lists, and these
                // are checked after the overall lists.
                if (result.HasFlag(Resultat.Negativ))
                {
                    Check(streak.NiederlagenHeim, tmpStreak.NiederlagenHeim, () => streak.NiederlagenHeim = new List<SpielViewItem>(tmpStreak.NiederlagenHeim));
                    tmpStreak.NiederlagenHeim.Clear();
                    Check(streak.NegativHeim, tmpStreak.NegativHeim, () => streak.NegativHeim = new List<SpielViewItem>(tmpStreak.NegativHeim));
                    tmpStreak.NegativHeim.Clear();

                    tmpStreak.SiegHeim.Add(spiel);
                    tmpStreak.PositivHeim.Add(spiel);
                }
                else if (result.HasFlag(Resultat.Niederlage))
                {
                    Check(streak.NiederlagenGast, tmpStreak.NiederlagenGast, () => streak.NiederlagenGast = new List<SpielViewItem>(tmpStreak.NiederlagenGast));
                    tmpStreak.NiederlagenGast.Clear();
                    Check(streak.NegativGast, tmpStreak.NegativGast, () => streak.NegativGast = new List<SpielViewItem>(tmpStreak.NegativGast));
                    tmpStreak.NegativGast.Clear();

                    tmpStreak.SiegGast.Add(spiel);
                    tmpStreak.PositivGast.Add(spiel);
                }
                else throw new InvalidOperationException();
            }
            else if (result.HasFlag(Resultat.Positiv) || result.HasFlag(Resultat.Sieg))
            {
                // Mirror of the branch above: the PositivGesamt and SiegeGesamt runs end here, and
                // the NegativGesamt and NiederlagenGesamt runs grow.
                Check(streak.PositivGesamt, tmpStreak.PositivGesamt, () => streak.PositivGesamt = new List<SpielViewItem>(tmpStreak.PositivGesamt));
                tmpStreak.PositivGesamt.Clear();
                Check(streak.SiegeGesamt, tmpStreak.SiegeGesamt, () => streak.SiegeGesamt = new List<SpielViewItem>(tmpStreak.SiegeGesamt));
                tmpStreak.SiegeGesamt.Clear();

                tmpStreak.NegativGesamt.Add(spiel);
                tmpStreak.NiederlagenGesamt.Add(spiel);

                // Positiv picks the Heim lists and Sieg the Gast lists.
                if (result.HasFlag(Resultat.Positiv))
                {
                    Check(streak.SiegHeim, tmpStreak.SiegHeim, () => streak.SiegHeim = new List<SpielViewItem>(tmpStreak.SiegHeim));
                    tmpStreak.SiegHeim.Clear();
                    Check(streak.PositivHeim, tmpStreak.PositivHeim, () => streak.PositivHeim = new List<SpielViewItem>(tmpStreak.PositivHeim));
                    tmpStreak.PositivHeim.Clear();

                    tmpStreak.NiederlagenHeim.Add(spiel);
                    tmpStreak.NegativHeim.Add(spiel);
                }
                else if (result.HasFlag(Resultat.Sieg))
                {
                    Check(streak.SiegGast, tmpStreak.SiegGast, () => streak.SiegGast = new List<SpielViewItem>(tmpStreak.SiegGast));
                    tmpStreak.SiegGast.Clear();
                    Check(streak.PositivGast, tmpStreak.PositivGast, () => streak.PositivGast = new List<SpielViewItem>(tmpStreak.PositivGast));
                    tmpStreak.PositivGast.Clear();

                    tmpStreak.NiederlagenGast.Add(spiel);
                    tmpStreak.NegativGast.Add(spiel);
                }
                else throw new InvalidOperationException();
            }
            else if (result.HasFlag(Resultat.Unentschieden))
            {
                // Unentschieden grows the Positiv and Negativ runs, overall and Heim, and ends the
                // Siege and Niederlagen runs there; the Gast lists are left untouched.
                tmpStreak.PositivGesamt.Add(spiel);
                tmpStreak.NegativGesamt.Add(spiel);
                tmpStreak.PositivHeim.Add(spiel);
                tmpStreak.NegativHeim.Add(spiel);

                Check(streak.SiegeGesamt, tmpStreak.SiegeGesamt, () => streak.SiegeGesamt = new List<SpielViewItem>(tmpStreak.SiegeGesamt));
                tmpStreak.SiegeGesamt.Clear();

                Check(streak.NiederlagenGesamt, tmpStreak.NiederlagenGesamt, () => streak.NiederlagenGesamt = new List<SpielViewItem>(tmpStreak.NiederlagenGesamt));
                tmpStreak.NiederlagenGesamt.Clear();

                Check(streak.SiegHeim, tmpStreak.SiegHeim, () => streak.SiegHeim = new List<SpielViewItem>(tmpStreak.SiegHeim));
                tmpStreak.SiegHeim.Clear();

                Check(streak.NiederlagenHeim, tmpStreak.NiederlagenHeim, () => streak.NiederlagenHeim = new List<SpielViewItem>(tmpStreak.NiederlagenHeim));
                tmpStreak.NiederlagenHeim.Clear();
            }
            else if (result.HasFlag(Resultat.Remis))
            {
                // Remis does the same on the Gast side, leaving the Heim lists untouched.
                tmpStreak.PositivGesamt.Add(spiel);
                tmpStreak.NegativGesamt.Add(spiel);
                tmpStreak.PositivGast.Add(spiel);
                tmpStreak.NegativGast.Add(spiel);

                Check(streak.SiegeGesamt, tmpStreak.SiegeGesamt, () => streak.SiegeGesamt = new List<SpielViewItem>(tmpStreak.SiegeGesamt));
                tmpStreak.SiegeGesamt.Clear();

                Check(streak.NiederlagenGesamt, tmpStreak.NiederlagenGesamt, () => streak.NiederlagenGesamt = new List<SpielViewItem>(tmpStreak.NiederlagenGesamt));
                tmpStreak.NiederlagenGesamt.Clear();

                Check(streak.SiegGast, tmpStreak.SiegGast, () => streak.SiegGast = new List<SpielViewItem>(tmpStreak.SiegGast));
                tmpStreak.SiegGast.Clear();

                Check(streak.NiederlagenGast, tmpStreak.NiederlagenGast, () => streak.NiederlagenGast = new List<SpielViewItem>(tmpStreak.NiederlagenGast));
                tmpStreak.NiederlagenGast.Clear();
            }
            else throw new InvalidOperationException();
        }

        // Closes all twelve runs that are still open after the last game. For example, four
        // straight entries in PositivGesamt after an earlier kept run of three replace it here,
        // since 4 > 3.
        Check(streak.PositivGesamt, tmpStreak.PositivGesamt, () => streak.PositivGesamt = new List<SpielViewItem>(tmpStreak.PositivGesamt));
        Check(streak.PositivHeim, tmpStreak.PositivHeim, () => streak.PositivHeim = new List<SpielViewItem>(tmpStreak.PositivHeim));
        Check(streak.PositivGast, tmpStreak.PositivGast, () => streak.PositivGast = new List<SpielViewItem>(tmpStreak.PositivGast));
        Check(streak.NegativGesamt, tmpStreak.NegativGesamt, () => streak.NegativGesamt = new List<SpielViewItem>(tmpStreak.NegativGesamt));
        Check(streak.NegativGast, tmpStreak.NegativGast, () => streak.NegativGast = new List<SpielViewItem>(tmpStreak.NegativGast));
        Check(streak.NegativHeim, tmpStreak.NegativHeim, () => streak.NegativHeim = new List<SpielViewItem>(tmpStreak.NegativHeim));
        Check(streak.SiegeGesamt, tmpStreak.SiegeGesamt, () => streak.SiegeGesamt = new List<SpielViewItem>(tmpStreak.SiegeGesamt));
        Check(streak.SiegHeim, tmpStreak.SiegHeim, () => streak.SiegHeim = new List<SpielViewItem>(tmpStreak.SiegHeim));
        Check(streak.SiegGast, tmpStreak.SiegGast, () => streak.SiegGast = new List<SpielViewItem>(tmpStreak.SiegGast));
        Check(streak.NiederlagenGesamt, tmpStreak.NiederlagenGesamt, () => streak.NiederlagenGesamt = new List<SpielViewItem>(tmpStreak.NiederlagenGesamt));
        Check(streak.NiederlagenHeim, tmpStreak.NiederlagenHeim, () => streak.NiederlagenHeim = new List<SpielViewItem>(tmpStreak.NiederlagenHeim));
        Check(streak.NiederlagenGast, tmpStreak.NiederlagenGast, () => streak.NiederlagenGast = new List<SpielViewItem>(tmpStreak.NiederlagenGast));

        // The scratch streak is reset only after all twelve checks have copied from it.
        tmpStreak.Reset();

        return streak;
    }

    /// <summary>
    /// Runs the copy action only when the running list is strictly longer, so a later run of equal
    /// length never displaces an earlier one; when both lists are empty nothing happens.
    /// </summary>
    private void Check(IList<SpielViewItem> streakList, IList<SpielViewItem> tmpStreakList, Action action)
    {
        if (tmpStreakList.Count> streakList.Count)
        {
            action.Invoke();
        }
    }
}
