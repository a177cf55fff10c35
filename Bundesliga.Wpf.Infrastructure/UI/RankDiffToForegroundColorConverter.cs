/*
 * Chooses a text brush from an integer rank difference in a one-way binding: positive values get
 * Aquamarine, negative values get PeachPuff, and zero or any value that is not an int gets null.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Bundesliga.Wpf.Infrastructure.UI
{
    public class RankDiffToForegroundColorConverter : IValueConverter
    {
        /// <summary>
        /// Returns foreground color ("Aquamarine", "PeachPuff") depending on int value.
        /// </summary>
        /// <param name="value">int value if is matching number</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>"Aquamarine", "PeachPuff" or null</returns>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is int i)
            {
                // Returning null sets the property to null, so a zero difference gets no special
                // colour; for example, 2 gives Aquamarine and -1 gives PeachPuff.
                return i == 0 ? null : i > 0 ? Brushes.Aquamarine : Brushes.PeachPuff;
            }
            return null;
        }

        // This converter is never called in a TwoWay or OneWayToSource mode.
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The value cannot be mapped back to a number, so a two-way binding that writes back
            // would throw here.
            throw new NotSupportedException();
        }

    }
}
