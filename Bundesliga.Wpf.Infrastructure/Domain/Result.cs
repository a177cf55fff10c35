namespace Bundesliga.Wpf.Infrastructure.Domain
{
    /// <summary>
    /// Ein Ergebnis und wie oft es vorkam.
    /// </summary>
    public class Result(string heimTore, string gastTore)
    {
        public int HeimTore { get; } = int.Parse(heimTore);

        public int GastTore { get; } = int.Parse(gastTore);

        public int Count { get; set; }
    }
}
