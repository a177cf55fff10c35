using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Services;

public interface IErgebnisService
{
    Task<Resultat> GetResultat(Verein verein, Spiel spiel);

    Task<IEnumerable<Spiel>> GetSortedResults(IEnumerable<Spiel> spiele, SpielFokus spielFokus);

    Task<List<Tabellenstand>> GetTabelle(IEnumerable<Spiel> spiele, SpielFokus spielFokus, HistorienFokus historienFokus = HistorienFokus.SaisonFokus);
}
