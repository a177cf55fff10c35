/*
 * Opens a URL or path through the command shell's start command in a hidden window and ignores any
 * failure.
 */
using System;
using System.Diagnostics;

namespace Bundesliga.Infrastructure.Extensions {
    public static class UrlExtension {
        public static void OpenUrl(this string url) {
            try {
                // The empty quoted pair is start's window title, and quotes inside the URL become
                // %22.
                var startInfo = new ProcessStartInfo {
                    FileName = @"cmd", WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    Arguments = "/c start \"\" \"" + url?.Replace("\"", "%22") + "\""
                };
                Process.Start(startInfo);
            }
            catch {
            }
        }
    }
}
