/*
 * Holds values shared across the app: the ID 0 that marks the "all clubs" entry, which is also key
 * 0 in VereinsWappen, and the app folder "Bundesliga.App" under the machine-wide
 * CommonApplicationData folder, which is resolved once when the class is first used.
 */
using System;
using System.IO;

namespace Bundesliga.Wpf.Infrastructure
{
    public static class Constants
    {
        /// <summary>
        /// Reference ID of wappen file for "alle Vereine".
        /// </summary>
        public const int ID_ALLE_VEREINE = 0;

        /// <summary>
        /// Full path to the "Bundesliga.App" folder in CommonApplicationData.
        /// </summary>
        public static readonly string COMMON_APPLICATION_FOLDER_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bundesliga.App");
    }
}
