/*
 * Sends a user's rating and comment to the reporting service over HTTP as one Feedback analytics
 * event. The class is itself an HttpClient, so the BaseAddress set by the host chooses the server.
 * The constructor fixes the key, product version, user and session sent with every event.
 * SendAsync builds a JSON body, posts it with the key as a request header, and turns both error
 * status codes and exceptions into a (false, exception) result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DRATELIO.Common.ReportingService.Common;

namespace DRATELIO.Common.FeedbackReportingService
{
    /// <summary>
    /// Posts feedback as AnalyticsData to the reporting service; BaseAddress, when set, replaces
    /// Constants.Address.
    /// </summary>
    public class FeedbackReportingService : HttpClient, IFeedbackReportingService
    {
        private readonly string m_apiKey;
        private readonly string m_productVersion;
        private readonly string m_userId;
        private readonly string m_sessionId;

        public FeedbackReportingService(string apiKey, string productVersion, string userId, string sessionId)
        {
            m_apiKey = apiKey;
            m_productVersion = productVersion;
            m_userId = userId;
            m_sessionId = sessionId;
        }

        public async Task<(bool success, Exception? exception)> SendAsync(int rating, string comment)
        {
            var data = new AnalyticsData
            {
                ProductVersion = m_productVersion,
                UserId = m_userId,
                SessionId = m_sessionId,
                EventName = "Feedback",
                Properties = new Dictionary<string, string>
                {
                    { "Rating", rating.ToString() },
                    { "Comment", comment }
                }
            };

            try
            {
                // new Uri(base, relative) drops the last path segment of a base that lacks a
                // trailing slash, so "/" is appended to Constants.Address; a configured
                // BaseAddress is used exactly as given.
                var request = new HttpRequestMessage(HttpMethod.Post,
                    new Uri(BaseAddress ?? new Uri(Constants.Address + "/"), Constants.AnalyticsEndpoint))
                {
                    Headers = { { Constants.ApiKeyName, m_apiKey } },
                    Content = new StringContent(JsonSerializer.Serialize(data), Encoding.UTF8, "application/json")
                };
                // This calls HttpClient.SendAsync(HttpRequestMessage), not this method, because
                // the overload is chosen by the argument type.
                var response = await SendAsync(request);
                if (!response.IsSuccessStatusCode)
                    return (false, new HttpRequestException($"Reporting service answered with StatusCode '{response.StatusCode}'"));
                return (true, null);
            }
            catch (Exception exception)
            {
                return (false, exception);
            }
        }
    }
}
