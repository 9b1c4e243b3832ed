/*
 * Sends usage telemetry to Application Insights through one TelemetryClient built from the given
 * instrumentation key (accountId). The constructor sets client-wide context once: hashed user and
 * machine names, a per-instance session GUID, the version, optional device and screen details and
 * custom global properties. Every later Track call inherits that context. Each Track method turns
 * its arguments into an Application Insights item with string properties and forwards it to the
 * client, and Flush or Dispose pushes buffered items out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

using Environment = System.Environment;

namespace DRATELIO.Common.Tracking
{
	public class ApplicationInsightsTelemetryCollector : ITelemetryCollector, IDisposable
	{
		/// <summary>
		/// Set by either Dispose path, so only the first explicit Dispose flushes.
		/// </summary>
		private bool m_isDisposed;
		private readonly TelemetryClient m_telemetryClient;
		private readonly IUserInformationProvider m_userInformationProvider;


		/// <summary>
		/// Uses DefaultUserInformationProvider, so the user id comes from the operating-system
		/// account name.
		/// </summary>
		public ApplicationInsightsTelemetryCollector(string accountId, string version, IEnvironment environment = null, List<Tuple<string, string>> customProperties = null)
			: this(new DefaultUserInformationProvider(), accountId, version, environment, customProperties)
		{
		}

		public ApplicationInsightsTelemetryCollector(IUserInformationProvider userInformationProvider, string accountId, string version, IEnvironment environment = null, List<Tuple<string, string>> customProperties = null)
		{
			m_telemetryClient = new TelemetryClient(new TelemetryConfiguration(accountId));
			m_userInformationProvider = userInformationProvider;
			SessionId = Guid.NewGuid().ToString();

			// Must run after the provider and SessionId are assigned, because it copies UserId and
			// SessionId into the client context.
			ApplyEnvironmentContext(environment, version, customProperties);
		}

		~ApplicationInsightsTelemetryCollector()
		{
			Dispose(false);
		}

		/// <summary>
		/// Recomputed from the provider on every read; as a Base64 SHA-1 hash it is 28 characters
		/// for a non-null id.
		/// </summary>
		public string UserId { get { return m_userInformationProvider.UserId.Hash(); } }

		/// <summary>
		/// Fixed for the life of the collector; each new instance gets a fresh GUID string.
		/// </summary>
		public string SessionId { get; }

		public void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false, List<Tuple<string, string>> customProperties = null)
		{
			// UserAction inverts nonInteraction, giving "True" or "False". Custom properties are
			// added afterwards, so a custom key such as Category is silently dropped.
			var properties = new Dictionary<string, string> { { "Category", category }, { "Label", label }, { "UserAction", (!nonInteraction).ToString() } };
			properties.SafeAddRange(customProperties);
			// The number is sent as a metric named Value only when given; for example, value 3
			// gives metrics {Value: 3.0}.
			if (value.HasValue)
			{
				var metrics = new Dictionary<string, double> { { "Value", value.Value } };
				m_telemetryClient.TrackEvent(action, properties, metrics);
			}
			else
			{
				m_telemetryClient.TrackEvent(action, properties, null);
			}
		}

		public void TrackContentView(Uri documentLocation, string documentTitle, string contentDescription = null, string documentPath = null, string documentHostName = null)
		{
			// Recorded as a successful request with zero duration and an empty response code,
			// timestamped in local time.
			var request = new RequestTelemetry(documentTitle, DateTime.Now, TimeSpan.Zero, "", true) { Url = documentLocation };
			request.Properties.Add("Description", contentDescription);
			request.Properties.Add("Path", documentPath);
			request.Properties.Add("HostName", documentHostName);
			m_telemetryClient.TrackRequest(request);
		}

		public void TrackException(string description, bool isFatal = false)
		{
			// An exception given only as a description is reported as unhandled, so its HandledAt
			// becomes "0".
			const bool unhandled = true;
			TrackException(new Exception(description), isFatal, unhandled);
		}

		public void TrackException(Exception exception, bool isFatal = false, bool unhandled = false, List<Tuple<string, string>> customProperties = null)
		{
			var exceptionTelemetry = new ExceptionTelemetry(exception);
			exceptionTelemetry.Properties.SafeAddRange(customProperties);
			// Fatal maps to Critical and anything else to Error; HandledAt is "0" for unhandled
			// and "1" for handled.
			exceptionTelemetry.SeverityLevel = isFatal ? SeverityLevel.Critical : SeverityLevel.Error;
			exceptionTelemetry.Properties.Add("HandledAt", unhandled ? "0" : "1");
			m_telemetryClient.TrackException(exceptionTelemetry);
		}

		public void TrackScreenView(string screenName)
		{
			m_telemetryClient.TrackPageView(screenName);
		}

		public void TrackSocial(string action, string network, string target = null)
		{
			// Application Insights has no counterpart here, so any call throws
			// NotSupportedException.
			throw new NotSupportedException();
		}

		public void TrackTimedEvent(string category, string variable, TimeSpan timespan, string label = null)
		{
			var properties = new Dictionary<string, string> { { "Category", category } };
			if (label != null)
			{
				properties.Add("Label", label);
			}

			// The duration is sent in milliseconds; for example, 1.5 seconds becomes 1500.
			m_telemetryClient.TrackMetric(variable, timespan.TotalMilliseconds, properties);
		}

		public void TrackMetric(string category, string variable, double value, double? max = null, double? min = null, int? count = null)
		{
			var telemetry = new MetricTelemetry(variable, value) { Max = max, Min = min, Count = count, Timestamp = DateTime.Now };
			telemetry.Properties.Add("Category", category);
			m_telemetryClient.TrackMetric(telemetry);
		}

		public void TrackMetric(string category, string variable, double value, List<Tuple<string, string>> customProperties = null)
		{
			var telemetry = new MetricTelemetry(variable, value) { Timestamp = DateTime.Now };
			telemetry.Properties.Add("Category", category);
			telemetry.Properties.SafeAddRange(customProperties);
			m_telemetryClient.TrackMetric(telemetry);
		}

		public void TrackTrace(string message, TraceEventType type)
		{
			// Converts by enum member name, so TraceEventType.Warning becomes
			// SeverityLevel.Warning.
			m_telemetryClient.TrackTrace(message, (SeverityLevel)Enum.Parse(typeof(SeverityLevel), type.ToString("G")));
		}

		private void ApplyEnvironmentContext(IEnvironment environment, string version, List<Tuple<string, string>> customProperties)
		{
			m_telemetryClient.Context.User.Id = UserId;
			m_telemetryClient.Context.Session.Id = SessionId;
			m_telemetryClient.Context.Component.Version = version;
			// The machine name is hashed the same way as the user id.
			m_telemetryClient.Context.Cloud.RoleInstance = Environment.MachineName.Hash();

			if (environment != null)
			{
				m_telemetryClient.Context.Device.Type = environment.DeviceType;
				m_telemetryClient.Context.Device.OperatingSystem = environment.Name + " (" + environment.Version + ")";
				// Formatted as width x height x depth; for example, 1920, 1080 and 32 give
				// "1920x1080x32".
				m_telemetryClient.Context.GlobalProperties.Add("ScreenResolution", string.Format("{0}x{1}x{2}", environment.ScreenWidth, environment.ScreenHeight, environment.ScreenColorDepth));
				m_telemetryClient.Context.GlobalProperties.Add("Language", CultureInfo.CurrentUICulture.Name);
			}

			// Added last, so custom keys that match ScreenResolution or Language are skipped.
			m_telemetryClient.Context.GlobalProperties.SafeAddRange(customProperties);
		}

		private void Dispose(bool disposing)
		{
			// Flushes only on the first explicit Dispose; the finalizer path only marks the
			// instance disposed.
			if (!m_isDisposed && disposing)
			{
				m_telemetryClient.Flush();
			}
			m_isDisposed = true;
		}

		public void Flush()
		{
			m_telemetryClient.Flush();
		}

		public void Dispose()
		{
			Dispose(true);
			// The client has already been flushed, so the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}
	}
}
