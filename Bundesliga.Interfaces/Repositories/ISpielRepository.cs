using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories;

public interface ISpielRepository
{
    Task<IEnumerable<Spiel>> GetAll();

    Task<Spiel?> Get(int id);
}
