/*
 * Defines the look of every menu entry that RegionManagerExtensions registers: light cyan text on
 * a dark background, no border, centred content, padding of 5 and a side margin of 10.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Bundesliga.Wpf.Infrastructure.UI
{
    /// <summary>
    /// Menu item registered by <see cref="RegionManagerExtensions"/>.
    /// </summary>
    public class CustomMenuItem : MenuItem
    {
        public CustomMenuItem()
        {
            Foreground = Brushes.LightCyan;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Background = Brushes.Teal;
            BorderBrush = Brushes.Teal;
            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            VerticalContentAlignment = System.Windows.VerticalAlignment.Center;

            // This brush replaces the Teal background set above, because the later assignment
            // wins, and the same holds for the border brush on the next line.
            Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#003333")!;
            BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#003333")!;
            BorderThickness = new System.Windows.Thickness(0);
            Padding = new System.Windows.Thickness(5);
            Margin = new System.Windows.Thickness(10, 0, 10, 0);
        }
    }
}
