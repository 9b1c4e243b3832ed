/*
 * Shared string constants: an API key name, a base service address and a relative endpoint path
 * without a leading slash.
 */
namespace DRATELIO.Common.ReportingService.Common
{
    public static class Constants
    {
        public const string ApiKeyName = "ApiKey";

        public const string Address = "https://analytics-service.example";

        public const string AnalyticsEndpoint = "api/analytics";
    }
}
