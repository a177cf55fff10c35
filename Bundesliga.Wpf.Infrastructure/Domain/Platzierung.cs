namespace Bundesliga.Wpf.Infrastructure.Domain
{
    /// <summary>
    /// Platz eines Vereins nach einem Spieltag.
    /// </summary>
    public class Platzierung(int spieltagNummer, int rang)
    {
        public int SpieltagNummer { get; } = spieltagNummer;

        public int Rang { get; } = rang;
    }
}
