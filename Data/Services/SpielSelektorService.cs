/*
 * Picks the games of a season up to a matchday and keeps the first half, the second half, or both,
 * by the first filter flag that is set.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.Services;

namespace Data.Services;

public class SpielSelektorService : ISpielSelektorService
{
    public IEnumerable<Spiel> GetFilteredSpieleOfSaison(Saison saison, int spieltagNummer, SpielFilterArgs spielFilterArgs)
    {
        // This is twice the number of games on matchday 1 across the whole season: 9 games give
        // 18, so matchdays 1 to 17 count as first half.
        var ersterRueckrundenSpieltag = saison.Spiele.Count(s => s.SpieltagEntity.Nummer == 1) * 2;
        var spiele = saison.Spieltage.Where(sp => sp.Nummer <= spieltagNummer).SelectMany(s => s.Spiele);

        if (spielFilterArgs.ShowHinRueckResults)
        {
            return spiele;
        }
        if (spielFilterArgs.ShowHinrundenResults)
        {
            return spiele.Where(sp => sp.SpieltagEntity.Nummer < ersterRueckrundenSpieltag);
        }
        if (spielFilterArgs.ShowRueckrundenResults)
        {
            return spiele.Where(sp => sp.SpieltagEntity.Nummer >= ersterRueckrundenSpieltag);
        }
        throw new NotImplementedException();
    }
}
