using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Bundesliga.Windows.Shared.UX
{
    /// <summary>
    /// zeigt die Saison, die unter Path im DataContext steht
    /// </summary>
    public class SaisonView : MarkupExtension
    {
        public string Path { get; set; } = "VerlaufSpieleViewModel1.Saison";

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            textBlock.SetBinding(TextBlock.TextProperty, new Binding(Path));
            return textBlock;
        }
    }
}
