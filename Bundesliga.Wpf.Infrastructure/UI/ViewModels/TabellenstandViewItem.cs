using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Wpf.Infrastructure.UI.ViewModels
{
    /// <summary>
    /// Anzeige-Wrapper für eine Tabellenzeile.
    /// </summary>
    public class TabellenstandViewItem(Tabellenstand tabellenstand)
    {
        public Tabellenstand Tabellenstand { get; } = tabellenstand;
    }
}
