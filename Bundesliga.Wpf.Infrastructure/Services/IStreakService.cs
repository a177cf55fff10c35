/*
 * Declares an asynchronous service that builds a club's Streak from a given sequence of games.
 */
using System.Threading.Tasks;
using Bundesliga.Wpf.Infrastructure.Domain;
using Bundesliga.Interfaces.Domain;
using System.Collections.Generic;

namespace Bundesliga.Wpf.Infrastructure.Services
{
    public interface IStreakService
    {
        Task<Streak> GetStreak(Verein verein, IEnumerable<Spiel> spiele);
    }
}
