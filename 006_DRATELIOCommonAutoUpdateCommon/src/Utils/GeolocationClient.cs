/*
 * An HttpClient subclass that finds the country of an IP address through a geolocation endpoint
 * and returns its ISO code. GetLocation builds a GET request from the stored subscription key and
 * the address, sends it, and reads countryRegion.isoCode from the JSON body through the nested
 * models. A non-success status or any exception yields an empty string, while a body that lacks
 * the field yields null.
 */
using System.Net.Http;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Text.Json;

namespace DRATELIO.Common.AutoUpdate.Common.Utils
{
    public class GeolocationClient : HttpClient
    {
        private readonly string m_subscriptionKey;

        public GeolocationClient(string subscriptionKey) 
        {
            m_subscriptionKey = subscriptionKey;
        }

        public async Task<string> GetLocation(string ipAddress)
        {
            try
            {
                var response = await SendAsync(GetRequest(ipAddress));

                if (!response.IsSuccessStatusCode)
                    return string.Empty;

                // The null-conditionals return null, not an empty string, when the body is JSON
                // null or has no countryRegion.
                return JsonSerializer.Deserialize<GeoData>(await response.Content.ReadAsStringAsync())?.CountryRegion?.IsoCode;
            }
            catch
            {
                // Any exception ends here, including a network failure, an invalid URI or
                // malformed JSON.
                return string.Empty;
            }
        }

        private HttpRequestMessage GetRequest(string ipAddress)
        {
            // Falls back to the Azure Maps host when BaseAddress is unset; the key, API version
            // and IP are appended as query text to the combined path.
            return new HttpRequestMessage()
            {
                Method = HttpMethod.Get,
                RequestUri = new(new Uri(BaseAddress ?? new Uri("https://atlas.microsoft.com/"), "geolocation/ip/json") + "?subscription-key=" + m_subscriptionKey + "&api-version=1.0&ip=" + ipAddress)
            };
        }

        #region JSON models

        [System.Serializable]
        internal class GeoData
        {
            /// <summary>
            /// Only the two properties mapped here are read from the response; other JSON fields
            /// are ignored.
            /// </summary>
            [JsonPropertyName("countryRegion")]
            public Countryregion CountryRegion { get; set; }

            [JsonPropertyName("ipAddress")]
            public string IpAddress { get; set; }
        }

        [System.Serializable]
        internal class Countryregion
        {
            /// <summary>
            /// Gets or sets the isoCode
            /// </summary>
            [JsonPropertyName("isoCode")]
            public string IsoCode { get; set; }
        }

        #endregion
    }
}
