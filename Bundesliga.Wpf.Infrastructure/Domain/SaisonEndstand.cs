using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Wpf.Infrastructure.Domain
{
    /// <summary>
    /// Platz eines Vereins am Ende einer Saison; NaN, wenn er nicht mitspielte.
    /// </summary>
    public class SaisonEndstand(Tabellenstand? tabellenstand, Saison saison)
    {
        public int Saison { get; } = saison.EndYear;

        public double Rang { get; } = tabellenstand is null ? double.NaN : int.Parse(tabellenstand.Rang.TrimEnd('.'));
    }
}
