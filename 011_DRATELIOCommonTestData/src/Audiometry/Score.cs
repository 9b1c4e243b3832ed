using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// One block of a speech test. Index orders the blocks, and Percentage is stored apart from
    /// TotalWordCount and RecognizedWordCount, so keeping them consistent is up to whoever fills
    /// them in.
    /// </summary>
    public class Score
    {
        /// <summary>
        /// The intensity
        /// </summary>
        public int? Intensity { get; set; }

        /// <summary>
        /// The intensity masked.
        /// </summary>
        public int? IntensityMasked { get; set; }

        /// <summary>
        /// The percentage of correctly recognized words.
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// The total count of words within one list.
        /// </summary>
        public int TotalWordCount { get; set; }

        /// <summary>
        /// The recognized word count.
        /// </summary>
        public int RecognizedWordCount { get; set; }

        /// <summary>
        /// Stimulus status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public ToneAudiometryStatus Status { get; set; }

        /// <summary>
        /// The type of stimulation (signal).
        /// </summary>
        /// <value>
        /// The type of the signal.
        /// </value>
        public InputTypesEnum SignalType { get; set; }

        /// <summary>
        /// Gets or sets the name of the test.
        /// </summary>
        /// <value>
        /// The name of the test.
        /// </value>
        public string TestName { get; set; }

        /// <summary>
        /// Gets or sets the name of the test group.
        /// </summary>
        /// <value>
        /// The name of the test group.
        /// </value>
        public string TestGroupName { get; set; }

        /// <summary>
        /// A value indicating whether the free field equivalent filter, used for headphone stimulations, is activated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the free field equivalent filter is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsFreeFieldEquivalentFilterActive { get; set; }

        /// <summary>
        /// A index value which can be used to sort the blocks of a Speech test.
        /// </summary>
        /// <value>
        /// the index value.
        /// </value>
        public int Index { get; set; }
    }
}
