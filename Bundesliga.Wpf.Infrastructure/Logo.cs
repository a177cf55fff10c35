using System.Drawing;

namespace Bundesliga.Wpf.Infrastructure
{
    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="small">Logo, klein</param>
    /// <param name="big">Logo, groß</param>
    /// <param name="resourceSmallLogoName">Ressourcenname des kleinen Logos</param>
    public class Logo(Bitmap small, Bitmap big, string resourceSmallLogoName)
    {
        /// <summary>
        /// Logo, klein
        /// </summary>
        public Bitmap Small { get; private set; } = small;

        /// <summary>
        /// Logo, groß
        /// </summary>
        public Bitmap Big { get; private set; } = big;

        /// <summary>
        /// Ressourcenname des kleinen Logos<br />
        /// Gesetzt von <see cref="VereinsWappen.Logos"/>.
        /// </summary>
        public string ResourceSmallLogoName { get; private set; } = resourceSmallLogoName;
    }
}
