/*
 * Declares lookups for one numbered matchday of a season: its games as view items, returned
 * synchronously, and its table, returned asynchronously and narrowed by filter arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Wpf.Infrastructure.UI.ViewModels;
using Bundesliga.Windows.Shared.EventArguments;
using Infrastructure.Domain;

namespace Bundesliga.Wpf.Infrastructure.Services
{
    public interface ISpieltagService
    {
        IEnumerable<SpielViewItem> GetSpieltagSpieleByNumber(Saison saison, int nummer);
        Task<IEnumerable<TabellenstandViewItem>> GetSpieltagTabelleByNumber(Saison saison, int nummer, SpielFilterArgs spielFilterArg);
    }
}
