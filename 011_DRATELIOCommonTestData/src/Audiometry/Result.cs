namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// One row of a Sisi test. Percentage is stored next to the given and recognized counts and is
    /// not computed from them here.
    /// </summary>
    public class Result
    {
        #region Properties
        /// <summary>
        /// The frequency
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// The intensity
        /// </summary>
        public int? Intensity { get; set; }

        /// <summary>
        /// The percentage of correctly recognized words.
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// The given count.
        /// </summary>
        public int GivenCount { get; set; }

        /// <summary>
        /// The recognized count.
        /// </summary>
        public int RecognizedCount { get; set; }
        #endregion
    }
}
