using Bundesliga.Interfaces.Domain;
using System.Collections.Generic;
using Bundesliga.Windows.Shared.EventArguments;

namespace Bundesliga.Windows.Shared.Services
{
    /// <summary>
    /// This Service selects ALL SPIELE of Saison 
    /// by given SpieltagNummer / SaisonSpiele / haben das gleiche Datum
    /// </summary>
    public interface ISpielSelektorService 
    {
        IEnumerable<Spiel> GetFilteredSpieleOfSaison(Saison saison, int spieltagNummer, SpielFilterArgs spielFilterArgs);
    }
}
