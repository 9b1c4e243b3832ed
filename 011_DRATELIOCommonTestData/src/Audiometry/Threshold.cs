using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// One measured point of a tone audiogram. Status is the result drawn from the single
    /// Presentations.
    /// </summary>
    public class Threshold
    {
        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        /// <value>
        /// The intensity.
        /// </value>
        public int? Intensity { get; set; }

        /// <summary>
        /// Gets or sets the masked intensity.
        /// </summary>
        /// <value>
        /// The intensity masked.
        /// </value>
        public int? IntensityMasked { get; set; }

        /// <summary>
        /// Gets or sets the stimulus statuses.
        /// </summary>
        /// <value>
        /// The stimulus statuses.
        /// </value>
        public ToneAudiometryStatus[] Presentations { get; set; }

        /// <summary>
        /// Gets or sets the calculated status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public ToneAudiometryStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the type of the presentation.
        /// </summary>
        /// <value>
        /// The type of the presentation.
        /// </value>
        public PulseTypeEnum? PresentationType { get; set; }
        /// <summary>
        /// The type of stimulation (signal).
        /// </summary>
        /// <value>
        /// The type of the signal.
        /// </value>
        public InputTypesEnum SignalType { get; set; }
    }
}
