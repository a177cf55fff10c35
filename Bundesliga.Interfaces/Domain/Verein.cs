namespace Bundesliga.Interfaces.Domain;

public class Verein
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public ICollection<Spiel> HeimVereinSpiele { get; set; } = new List<Spiel>();
    public ICollection<Spiel> GastVereinSpiele { get; set; } = new List<Spiel>();

    public override string ToString() => Name;
}
