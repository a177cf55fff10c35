namespace Bundesliga.Interfaces.Domain;

public class Saison
{
    public int Id { get; set; }
    public int EndYear { get; set; }
    public ICollection<Spieltag> Spieltage { get; set; } = new List<Spieltag>();
    public ICollection<Spiel> Spiele { get; set; } = new List<Spiel>();
    public List<SaisonVereine> SaisonVereine { get; set; } = new();

    public override string ToString() => $"{EndYear - 1}/{EndYear}";
}
