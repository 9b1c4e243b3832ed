/*
 * Contract for a telemetry sink. It exposes identity properties, Track methods for events, views,
 * exceptions, timings, metrics and traces, and Flush for pushing out buffered data. Custom
 * properties are passed as lists of string pairs. It extends IDisposable so that owners such as
 * TrackerBase can release it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRATELIO.Common.Tracking
{
	public interface ITelemetryCollector : IDisposable
	{
		string UserId { get; }
		string SessionId { get; }
		void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false, List<Tuple<string, string>> customProperties = null);
		void TrackContentView(Uri documentLocation, string documentTitle, string contentDescription = null, string documentPath = null, string documentHostName = null);
		/// <summary>
		/// Takes only text; the Application Insights implementation wraps it in an Exception and
		/// reports it as unhandled.
		/// </summary>
		void TrackException(string description, bool isFatal = false);
		void TrackException(Exception exception, bool isFatal = false, bool unhandled = false, List<Tuple<string, string>> customProperties = null);
		void TrackScreenView(string screenName);
		/// <summary>
		/// The Application Insights implementation throws NotSupportedException here.
		/// </summary>
		void TrackSocial(string action, string network, string target = null);
		void TrackTimedEvent(string category, string variable, TimeSpan timespan, string label = null);
		void TrackMetric(string category, string variable, double value, double? max = null, double? min = null, int? count = null);
		void TrackMetric(string category, string variable, double value, List<Tuple<string, string>> customProperties = null);
		void TrackTrace(string message, TraceEventType type);
		void Flush();
	}
}
