/*
 * Carries the HTTP status and body of a rejected update check. Because the base constructor gets
 * no message, Message builds one on demand and omits the body when it is null or empty, so a 404
 * with no body reads "Receiver answered with StatusCode 'NotFound'".
 */
using System;
using System.Net;

namespace DRATELIO.Common.AutoUpdateService
{
    public class UpdateCheckFailedException : Exception
    {
        public UpdateCheckFailedException(
            HttpStatusCode statusCode,
            string responseBody)
        {
            StatusCode = statusCode;
            ResponseBody = responseBody;
        }

        public HttpStatusCode StatusCode { get; }

        public string ResponseBody { get; }

        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(ResponseBody))
                {
                    return $"Receiver answered with StatusCode '{StatusCode}' and ResponseBody '{ResponseBody}'";
                }

                return $"Receiver answered with StatusCode '{StatusCode}'";
            }
        }
    }
}
