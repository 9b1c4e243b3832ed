using System.Runtime.InteropServices;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Holds information about OS
    /// </summary>
    public static class OsInformation
    {
        /// <summary>
        /// Gets a value indicating whether this instance is running on OSX operation system
        /// </summary>
        public static bool IsOsx => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

        /// <summary>
        /// Gets a value indicating whether this instance is running on WIndows operation system
        /// </summary>
        public static bool IsWindows => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
    }
}
