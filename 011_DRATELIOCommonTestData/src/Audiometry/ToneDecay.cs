using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// A tone decay test at a single frequency, shown as two audiograms. Result holds the status
    /// already worked out, not one computed here.
    /// </summary>
    public class ToneDecay : AudiometryBase
    {
        public ToneDecay()
        {
            this.DisplayType = DisplayTypeEnum.TwoAudiograms;
        }
        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>
        /// The results.
        /// </value>
        public MeasurementStatus Result { get; set; }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets or sets the base level.
        /// </summary>
        /// <value>
        /// The base level.
        /// </value>
        public int BaseLevel { get; set; }

        /// <summary>
        /// Gets or sets the increment.
        /// </summary>
        /// <value>
        /// The increment.
        /// </value>
        public int Increment { get; set; }

        /// <summary>
        /// Gets or sets the durations.
        /// </summary>
        /// <value>
        /// The durations.
        /// </value>
        public int[] Durations { get; set; }
    }
}
