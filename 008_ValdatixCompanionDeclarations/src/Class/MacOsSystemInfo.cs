using System.Diagnostics;
using System.Globalization;

namespace Valdatix.Companion.Declarations.Class;

public static class MacOsSystemInfo
{
    /// <summary>
    /// Returns the macOS locale (e.g. "en-US"), or the installed UI culture's name if it cannot be read.
    /// </summary>
    public static string GetSystemLanguage()
    {
        try
        {
            using var process = Process.Start(new ProcessStartInfo("defaults", "read -g AppleLocale") { RedirectStandardOutput = true });
            var locale = process!.StandardOutput.ReadToEnd().Trim().Split('@')[0].Replace('_', '-');
            process.WaitForExit();
            return process.ExitCode == 0 && locale.Length > 0 ? locale : CultureInfo.InstalledUICulture.Name;
        }
        catch (Exception)
        {
            return CultureInfo.InstalledUICulture.Name;
        }
    }
}
