using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Infrastructure;

/// <summary>
/// Eintrag "alle Vereine" (Id 0) in Vereinsauswahlen
/// </summary>
public class AlleVereine : Verein
{
    public AlleVereine()
    {
        Id = 0;
        Name = "Alle Vereine";
    }
}
