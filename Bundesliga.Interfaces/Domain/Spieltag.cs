namespace Bundesliga.Interfaces.Domain;

public class Spieltag
{
    public Spieltag()
    {
    }

    public Spieltag(Saison saison, List<Spiel> spiele, int nummer, DateTime datum)
    {
        SaisonEntity = saison;
        Saison = saison.Id;
        Spiele = spiele;
        Nummer = nummer;
        Datum = datum;
    }

    public int Id { get; set; }
    public int Saison { get; set; }
    public Saison SaisonEntity { get; set; } = null!;
    public int Nummer { get; set; }
    public DateTime Datum { get; set; }
    public ICollection<Spiel> Spiele { get; set; } = new List<Spiel>();
}
