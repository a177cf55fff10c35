using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Services;

public interface IUpdateFactory
{
    void Load(string url, int saisonEndyear);

    Task<Saison> GetSaison(int saisonEndYear);
}
