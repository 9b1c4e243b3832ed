using DRATELIO.Common.Tracking;
using Valdatix.Companion.Declarations.Interfaces;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Tracker factory
    /// </summary>
    public static class TrackerFactory
    {
        /// <summary>
        /// Creates the tracker.
        /// </summary>
        /// <param name="telemetryCollector">The telemetry collector.</param>
        /// <param name="isTrackingAllowedCallback">The is tracking allowed callback.</param>
        /// <returns>The created tracker</returns>
        public static ITracker CreateTracker(ITelemetryCollector telemetryCollector, Func<bool> isTrackingAllowedCallback)
        {
            // Callers get only the ITracker interface; Tracker itself stays internal.
            return new Tracker(telemetryCollector, isTrackingAllowedCallback);
        }
    }
}
