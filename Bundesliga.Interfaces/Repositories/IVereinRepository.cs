using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories;

public interface IVereinRepository
{
    Task<IEnumerable<Verein>> GetAll();

    Task<Verein?> Get(int id);

    Task<int> Add(Verein item);

    Task<int> AddRange(IEnumerable<Verein> items);

    Task<int> Save(Verein item);

    Task<int> SaveRange(IEnumerable<Verein> items);

    Task<int> Delete(int id);
}
