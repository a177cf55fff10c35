namespace Bundesliga.Interfaces.Domain;

public class SaisonVereine
{
    public int SaisonId { get; set; }
    public Saison Saison { get; set; } = null!;
    public int VereinId { get; set; }
    public Verein Verein { get; set; } = null!;
}
