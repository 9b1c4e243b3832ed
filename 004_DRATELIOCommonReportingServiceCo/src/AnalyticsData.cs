/*
 * Serializable record of one named analytics event with its user, session, version and
 * subscription key.
 */
using System.Collections.Generic;

namespace DRATELIO.Common.ReportingService.Common
{
    [System.Serializable]
    public class AnalyticsData
    {
        public string SubscriptionKey { get; set; }

        public string ProductVersion { get; set; }

        public string UserId { get; set; }

        public string SessionId { get; set; }

        public string EventName { get; set; }

        /// <summary>
        /// No initializer is set, so Properties stays null until a caller assigns a dictionary.
        /// </summary>
        public IDictionary<string, string> Properties { get; set; }
    }
}
