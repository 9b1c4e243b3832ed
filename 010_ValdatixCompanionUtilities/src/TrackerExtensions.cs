using ElectronNET.API;
using ElectronNET.API.Entities;
using Valdatix.Companion.Declarations.Interfaces;
using System.Runtime.InteropServices;
using Tuple = System.Tuple;

namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Different tracker extensions
    /// </summary>
    public static class TrackerExtensions
    {
        /// <summary>
        /// Converts enumerable of value tuples to tuple list
        /// </summary>
        /// <param name="tuples">Enumerable of value tuples</param>
        /// <returns>List of tuples, or null if there are none</returns>
        internal static List<Tuple<string, string>>? ToTupleList(this IEnumerable<(string Key, string Value)> tuples)
        {
            // The source is materialised once so it is not enumerated twice by Any and Select.
            var array = tuples.ToArray();
            // Returns null rather than an empty list when there are no properties.
            return array.Any() ? array.Select(tuple => new Tuple<string, string>(tuple.Key, tuple.Value)).ToList() : null;
        }

        /// <summary>
        /// Tracks the runtime information.
        /// </summary>
        /// <param name="tracker">The tracker.</param>
        public static async void TrackRuntimInformation(this ITracker tracker)
        {
            // This is async void, so the caller cannot await it and exceptions from the Electron
            // calls are not returned to the caller.
            var displays = await Electron.Screen.GetAllDisplaysAsync();
            var displayCount = displays.Length;

            var primary = await Electron.Screen.GetPrimaryDisplayAsync();

            // Any platform other than OSX is reported as Windows.
            tracker.TrackTrace("Platform: " + (RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "OSX" : "Windows"));
            tracker.TrackTrace("Operating System: " + RuntimeInformation.OSDescription);
            tracker.TrackTrace("Runtime: " + RuntimeInformation.RuntimeIdentifier);
            tracker.TrackTrace("Framework: " + RuntimeInformation.FrameworkDescription);
            tracker.TrackTrace($"Number of screens: {displayCount}");
            tracker.TrackTrace($"Primary screen resolution: {primary.Bounds.Width}x{primary.Bounds.Height}");
            tracker.TrackTrace($"Primary screen scale factor: {primary.ScaleFactor}");
            tracker.TrackTrace("Primary screen touch support: " + primary.TouchSupport);
        }
    }
}
