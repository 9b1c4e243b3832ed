using Valdatix.Companion.Declarations.Models;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Different subject extensions
    /// </summary>
    public static class SubjectExtensions
    {
        /// <summary>
        /// Resets screening results of provided subjects
        /// </summary>
        /// <param name="subjects">The subjects.</param>
        /// <returns>Collection of subjects with reset screening results</returns>
        public static IEnumerable<Subject> ResetScreeningResults(this IEnumerable<Subject> subjects)
        {
            // This is lazy: nothing is reset until the result is enumerated, and the subjects
            // themselves are changed in place, not copied.
            foreach (var subject in subjects)
            {
                subject.ScreeningResult = null;
                subject.ThresholdTestResult = null;
                subject.TestDate = null;
                subject.Notes = null;
                subject.Screener = null;
                subject.Tests = null;
                yield return subject;
            }
        }
    }
}
