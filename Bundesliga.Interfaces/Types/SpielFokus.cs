namespace Bundesliga.Interfaces.Types;

public enum SpielFokus
{
    Alle,
    Gesamt,
    Heim,
    Gast,
    Auswaerts,
    GesamtStats,
    HeimStats,
    GastStats,
    Homes,
    Guests,
    Draws,

    /// <summary>
    /// Spiele, in denen der erste Verein Heimpartie ist
    /// </summary>
    SpieleDerHeimpartie1 = Heim,

    /// <summary>
    /// Spiele, in denen der zweite Verein Heimpartie ist
    /// </summary>
    SpieleDerHeimpartie2 = Gast
}
