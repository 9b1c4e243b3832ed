using System.Globalization;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// A speech-in-noise test. The numeric results go to XML only through their formatted string
    /// twins, so the written form does not depend on the machine culture.
    /// </summary>
    public class Sin : AudiometryBase
    {
        public Sin()
        {
        }
        /// <summary>
        /// The scoring-method of a Sin-test.
        /// </summary>
        public SinScoringMethod ScoringMethod { get; set; }

        /// <summary>
        /// Gets or sets the  data of the sin trials.
        /// </summary>
        /// <value>
        /// The data of the sin trials.
        /// </value>
        public Trial[] Trials { get; set; }

        /// <summary>
        /// The level unit, HL.
        /// </summary>
        public LevelUnit LevelUnit { get; set; }

        /// <summary>
        /// The Signal Noise Ratio - Speech Reception Threshold.
        /// </summary>
        [XmlIgnore]
        public double Srt { get; set; }

        /// <summary>
        /// Gets or sets the formatted value of <see cref="Srt"/>. Used for serialization.
        /// </summary>
        /// <value>
        /// The formatted SRT.
        /// </value>
        [XmlElement("Srt")]
        public string FormattedSrt
        {
            // Written with one decimal place and invariant culture, so a value of 2.35 is written
            // as a rounded one-decimal string and reads back with that rounding, not as 2.35.
            get => this.Srt.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            // Parsing is invariant, so a comma-decimal string such as "1,5" is not read as one and
            // a half. A null or malformed element throws during deserialization.
            set => this.Srt = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the sigma SRT.
        /// </summary>
        /// <value>
        /// The sigma SRT.
        /// </value>
        [XmlIgnore]
        public double SigmaSrt { get; set; }

        /// <summary>
        /// Gets or sets the formatted value of <see cref="SigmaSrt"/>. Used for serialization.
        /// </summary>
        /// <value>
        /// The formatted SigmaSRT.
        /// </value>
        [XmlElement("SigmaSrt")]
        public string FormattedSigmaSrt
        {
            // Same one-decimal invariant round trip as Srt, so precision beyond one decimal is
            // lost in XML.
            get => this.SigmaSrt.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            set => this.SigmaSrt = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The calculated sin result (pass/fail)
        /// </summary>
        public SinResult Result { get; set; }
    }
}
