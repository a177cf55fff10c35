using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories;

public interface ISaisonRepository
{
    Task<IEnumerable<Saison>> GetAll();

    Task<Saison> Get(int id);

    Task<int> Add(Saison item);

    Task<int> Delete(int saisonId);

    Task<Saison> GetSaisonByEndYear(int endYear);

    Task<Saison> GetMaxSaison();

    Task<bool> IsMaxSaisonComplete();
}
