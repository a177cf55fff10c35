namespace Bundesliga.Interfaces.Types;

/// <summary>
/// nach welcher Punkteregel gewertet wird
/// </summary>
public enum HistorienFokus
{
    /// <summary>
    /// die Regel der Saison, in der gespielt wurde (2 Punkte je Sieg bis 1994/95)
    /// </summary>
    SaisonFokus,

    /// <summary>
    /// die heutige Regel (3 Punkte je Sieg)
    /// </summary>
    Heutigen,

    /// <summary>
    /// über alle Saisons, jede nach ihrer Regel
    /// </summary>
    InsgesamtHistory
}
