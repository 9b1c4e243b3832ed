/*
 * Checks that the tracker forwards telemetry to its collector only while the consent callback
 * returns true, using a proxy that records the name of each method called on it.
 */
using System.Reflection;
using DRATELIO.Common.Tracking;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Common;

public class TrackerTests
{
    public class RecordingCollector : DispatchProxy
    {
        public List<string> Calls { get; } = new();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            // Methods that return a string get a placeholder id; every other call returns null.
            return targetMethod.ReturnType == typeof(string) ? "id" : null;
        }
    }

    [Fact]
    public void Tracker_SendsTelemetryOnlyWhileAllowed()
    {
        var collector = DispatchProxy.Create<ITelemetryCollector, RecordingCollector>();
        var recorded = ((RecordingCollector)(object)collector).Calls;
        var allowed = false;
        // The lambda reads the captured variable, so flipping allowed later changes what the same
        // tracker sends.
        var tracker = TrackerFactory.CreateTracker(collector, () => allowed);

        tracker.TrackEvent("Upload", "Device", "usb");
        tracker.TrackException(new IOException(), true);
        tracker.TrackTrace("hidden");
        Assert.Empty(recorded);

        allowed = true;
        tracker.TrackEvent("Upload", "Device", "usb", customProperties: new[] { ("Count", "3") });
        tracker.TrackException(new IOException(), true);

        Assert.Equal(new[] { "TrackEvent", "TrackException" }, recorded);
    }
}
