using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// A pure tone audiometry test. It starts unaided with a dashed bone line, and its frequency
    /// lists default to 125 to 8000 Hz.
    /// </summary>
    public class Tone : AudiometryBase
    {
        public Tone()
        {
            this.Condition = ConditionEnum.Unaided;
            this.BoneLineStyle = BCLineStyleEnum.Dashed;
        }
        /// <summary>
        /// Gets or sets the result of tone audiometry.
        /// </summary>
        /// <value>
        /// The thresholds.
        /// </value>
        public Threshold[] Thresholds { get; set; }

        /// <summary>
        /// Gets or sets the method of threshold detection.
        /// </summary>
        /// <value>
        /// The output.
        /// </value>
        public ThresholdMethodEnum ThresholdMethod { get; set; }

        /// <summary>
        /// Gets the status of the measurement.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [XmlIgnore]
        public MeasurementStatus? Status
        {
            // Computed from Thresholds and kept out of XML. Thresholds must be set, because a null
            // array throws here.
            get
            {
                // No thresholds means no status at all, rather than a pass.
                if (!this.Thresholds.Any())
                {
                    return null;
                }

                // An Undefined point takes precedence, so a single unfinished threshold leaves the
                // whole test Undefined even if another was NotHeard.
                if (this.Thresholds.Any(t => t.Status == ToneAudiometryStatus.Undefined))
                {
                    return MeasurementStatus.Undefined;
                }

                // Fails only when some threshold was NotHeard, and passes otherwise.
                return this.Thresholds.Any(t => ToneAudiometryStatus.NotHeard == t.Status)
                    ? MeasurementStatus.Fail
                    : MeasurementStatus.Pass;
            }
        }

        /// <summary>
        /// Gets or sets the status of the screening test.
        /// </summary>
        /// <value>
        /// The screening status.
        /// </value>
        public MeasurementStatus? ScreeningStatus { get; set; }

        /// <summary>
        /// Gets or sets the air frequencies that are available for this test.
        /// </summary>
        /// <value>
        /// The air frequencies.
        /// </value>
        public int[] AvailableAirFrequencies { get; set; } =
            {
                125,
                250,
                500,
                750,
                1000,
                1500,
                2000,
                3000,
                4000,
                6000,
                8000
            };

        /// <summary>
        /// Gets or sets the bone frequencies that are available for this test.
        /// </summary>
        /// <value>
        /// The bone frequencies.
        /// </value>
        public int[] AvailableBoneFrequencies { get; set; } =
            {
                125,
                250,
                500,
                750,
                1000,
                1500,
                2000,
                3000,
                4000,
                6000,
                8000
            };

        /// <summary>
        /// Gets or sets the available HW frequencies.
        /// </summary>
        /// <value>
        /// The available HW frequencies.
        /// </value>
        public int[] AvailableHwFrequencies { get; set; } =
            {
                125,
                250,
                500,
                750,
                1000,
                1500,
                2000,
                3000,
                4000,
                6000,
                8000
            };

        #region Methods
        /// <summary>
        /// Updates the the current instance with the specified <see cref="IDeviceConfiguration"/>.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        public override void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            // The base update runs first, so the defaults below replace any DisplayType or
            // BoneLineStyle it set.
            base.UpdateFrom(deviceConfiguration);

            // check defaults
            this.DisplayType = deviceConfiguration.DisplayType ?? DisplayTypeEnum.TwoAudiograms;
            // A null setting falls back to the tone defaults, two audiograms and a dashed bone
            // line.
            this.BoneLineStyle = deviceConfiguration.BoneLineStyle ?? BCLineStyleEnum.Dashed;
        }

        #endregion
    }
}
