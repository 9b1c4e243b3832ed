using DRATELIO.Common.Tracking;
using Valdatix.Companion.Declarations.Interfaces;
using System.Diagnostics;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Tracker
    /// </summary>
    /// <seealso cref="TrackerBase" />
    /// <seealso cref="ITracker" />
    internal class Tracker : TrackerBase, ITracker
    {
        /// <summary>
        /// Holds the timer for tracking application running time
        /// </summary>
        private readonly Stopwatch m_stopwatch = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="Tracker" /> class.
        /// </summary>
        /// <param name="telemetryCollector">The telemetry collector.</param>
        /// <param name="isTrackingAllowedCallback">The is tracking allowed callback.</param>
        public Tracker(ITelemetryCollector telemetryCollector, Func<bool> isTrackingAllowedCallback)
            : base(telemetryCollector, isTrackingAllowedCallback)
        {
            // Running time is measured from construction, so the tracker should be created at
            // application start.
            m_stopwatch.Restart();
        }

        /// <inheritdoc />
        string ITracker.UserId => base.UserId;

        /// <inheritdoc />
        string ITracker.SessionId => base.SessionId;

        /// <inheritdoc />
        public void TrackEvent(string action, string category, string? label, int? value = default, bool nonInteraction = false,
            IEnumerable<(string Key, string Value)>? customProperties = default)
        {
            // An empty property list becomes null through ToTupleList, so the base tracker
            // receives no properties rather than an empty list.
            base.TrackEvent(action, category, label, value, nonInteraction, customProperties?.ToTupleList());
        }

        /// <inheritdoc />
        public void TrackTrace(string message) => base.TrackTrace(message, TraceEventType.Information);

        /// <inheritdoc />
        void ITracker.TrackException(Exception exception, bool isFatal) => base.TrackException(exception, isFatal);

        /// <inheritdoc />
        void ITracker.Flush() => base.Flush();

        /// <inheritdoc />
        public void TrackApplicationExit()
        {
            // The format shows days, then hours, minutes and seconds, e.g. 1.02:03:04 for one day,
            // two hours, three minutes and four seconds.
            var info = $"Total running time: {m_stopwatch.Elapsed:d'.'hh':'mm':'ss}";
            TrackTrace(info, TraceEventType.Information);
            // Flushing here sends queued telemetry before the process exits.
            Flush();
        }
    }
}
