using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Payloads;

/// <summary>
/// Vergleich zweier Vereine: Heim- und Gastverein des Spiels in der Saison
/// </summary>
public class ComparisonData(Spiel spiel, Saison saison)
{
    public Verein Verein1 { get; set; } = spiel.HeimVereinEntity;

    public Verein Verein2 { get; set; } = spiel.GastVereinEntity;

    public Saison Saison { get; } = saison;
}
