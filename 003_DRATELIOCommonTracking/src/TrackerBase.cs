/*
 * Base for application trackers that forward a subset of calls to an ITelemetryCollector, gated by
 * a caller-supplied predicate. The predicate is checked on every call. When it returns false, or
 * after Dispose, the tracking calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRATELIO.Common.Tracking
{
	public abstract class TrackerBase : IDisposable
	{
		private ITelemetryCollector m_telemetryCollector;
		private readonly Func<bool> m_isTrackingAllowedFunc;

		/// <summary>
		/// Identity and Flush bypass the predicate and read the collector directly.
		/// </summary>
		public string UserId
		{
			get { return m_telemetryCollector?.UserId; }
		}

		public string SessionId
		{
			get { return m_telemetryCollector?.SessionId; }
		}

		private ITelemetryCollector TelemetryCollector
		{
			get
			{
				// Re-evaluated on each access, so tracking can be switched on or off at runtime; a
				// null result turns the caller's ?. into a no-op.
				return m_isTrackingAllowedFunc.Invoke() ? m_telemetryCollector : null;
			}
		}

		protected TrackerBase(ITelemetryCollector telemetryCollector, Func<bool> isTrackingAllowedFunc)
		{
			m_telemetryCollector = telemetryCollector;
			m_isTrackingAllowedFunc = isTrackingAllowedFunc;
		}

		public void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false, List<Tuple<string, string>> customProperties = null)
		{
			TelemetryCollector?.TrackEvent(action, category, label, value, nonInteraction, customProperties);
		}

		public void TrackTrace(string message, TraceEventType type)
		{
			TelemetryCollector?.TrackTrace(message, type);
		}

		public void TrackScreenView(string screenName)
		{
			TelemetryCollector?.TrackScreenView(screenName);
		}

		/// <summary>
		/// Leaves unhandled and custom properties at the collector's defaults.
		/// </summary>
		public void TrackException(Exception exception, bool isFatal = false)
		{
			TelemetryCollector?.TrackException(exception, isFatal);
		}

		public void Flush()
		{
			m_telemetryCollector?.Flush();
		}

		public void Dispose()
		{
			if (m_telemetryCollector == null)
			{
				return;
			}
			m_telemetryCollector.Dispose();
			// Nulling the field makes repeat Dispose calls return early and later tracking calls
			// do nothing.
			m_telemetryCollector = null;
		}
	}
}
