using System;
using System.Threading.Tasks;

namespace DRATELIO.Common.FeedbackReportingService
{
    public interface IFeedbackReportingService
    {
        /// <summary>
        /// Sends the rating and comment; failures come back as (false, exception), never thrown.
        /// </summary>
        Task<(bool success, Exception? exception)> SendAsync(int rating, string comment);
    }
}
