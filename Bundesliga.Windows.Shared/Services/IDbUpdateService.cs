/*
 * Declares one parameterless, synchronous Update operation for a database update service.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Windows.Shared.EventArguments;

namespace Bundesliga.Windows.Shared.Services
{
    public interface IDbUpdateService
    {
        public void Update();
    }
}
