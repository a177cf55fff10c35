/*
 * Builds view items for one matchday: its games, or a league table. The table is computed from all
 * games up to that matchday, filtered by half through the selector service and by home, away or
 * overall focus through the result service.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared.Services;
using Bundesliga.Wpf.Infrastructure.Services;
using Bundesliga.Wpf.Infrastructure.UI.ViewModels;
using Infrastructure.Domain;


namespace Data.Services;

public class SpieltagService : ISpieltagService
{

    private readonly IErgebnisService _ergebnisService;
    private readonly ISpielSelektorService _spielSelektorService;

    public SpieltagService(
        IErgebnisService ergebnisService,
        ISpielSelektorService spielSelektorService)
    {
        _ergebnisService = ergebnisService;
        _spielSelektorService = spielSelektorService;
    }

    public IEnumerable<SpielViewItem> GetSpieltagSpieleByNumber(Saison saison, int nummer)
    {
        // Yields nothing when no matchday has this number.
        return saison.Spieltage.Where(sp => sp.Nummer == nummer).SelectMany(s => s.Spiele).Select(spiel => new SpielViewItem(spiel));
    }

    public async Task<IEnumerable<TabellenstandViewItem>> GetSpieltagTabelleByNumber(Saison saison, int nummer, SpielFilterArgs spielFilterArgs)
    {
        var spiele = _spielSelektorService.GetFilteredSpieleOfSaison(saison, nummer, spielFilterArgs);
        // ShowAllResults wins over ShowHomeResults; with neither set, the away focus is used.
        var fokus = spielFilterArgs.ShowAllResults ? SpielFokus.GesamtStats : spielFilterArgs.ShowHomeResults ? SpielFokus.HeimStats : SpielFokus.GastStats;
        // The table is awaited first, then each row is wrapped.
        return (await _ergebnisService.GetTabelle(spiele, fokus)).Select(item => new TabellenstandViewItem(item));
    }
}
