using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories;

public interface ISpieltagRepository
{
    Task<IEnumerable<Spieltag>> GetAll();

    Task<Spieltag?> Get(int id);

    Task<Spieltag?> GetMaxSpieltag();
}
