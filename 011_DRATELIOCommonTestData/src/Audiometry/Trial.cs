using System.Globalization;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// One trial of a speech-in-noise run. Doubles reach XML only as invariant one-decimal strings.
    /// </summary>
    public class Trial
    {
        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        /// <value>
        /// The intensity.
        /// </value>
        [XmlIgnore]
        public double? Intensity { get; set; }

        /// <summary>
        /// Gets or sets the formatted value of <see cref="Intensity"/>. Used for serialization.
        /// </summary>
        /// <value>
        /// The formatted intensity.
        /// </value>
        [XmlElement("Intensity")]
        public string FormattedIntensity
        {
            // A null Intensity yields a null string, which XmlSerializer leaves out, so an absent
            // intensity round-trips as null.
            get => this.Intensity?.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            // The setter has no null guard, so an element that is present must hold a number.
            // Reading "-3.5" gives -3.5 on any culture.
            set => this.Intensity = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the masked intensity.
        /// </summary>
        /// <value>
        /// The intensity masked.
        /// </value>
        [XmlIgnore]
        public double? IntensityMasked { get; set; }

        /// <summary>
        /// Gets or sets the formatted value of <see cref="IntensityMasked"/>. Used for serialization.
        /// </summary>
        /// <value>
        /// The formatted masked intensity.
        /// </value>
        [XmlElement("IntensityMasked")]
        public string FormattedIntensityMasked
        {
            // Same as Intensity, so a missing masked level is left out of the XML rather than
            // written as zero.
            get => this.IntensityMasked?.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            set => this.IntensityMasked = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the SNR.
        /// </summary>
        /// <value>
        /// The SNR.
        /// </value>
        [XmlIgnore]
        public double Snr { get; set; }

        /// <summary>
        /// Gets or sets the formatted value of <see cref="Snr"/>. Used for serialization.
        /// </summary>
        /// <value>
        /// The formatted SNR.
        /// </value>
        [XmlElement("Snr")]
        public string FormattedSnr
        {
            // Snr is not nullable, so it is always written, and zero is written as a one-decimal
            // zero.
            get => this.Snr.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            set => this.Snr = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the given count.
        /// </summary>
        /// <value>
        /// The given count.
        /// </value>
        public int? GivenCount { get; set; }

        /// <summary>
        /// Gets or sets the recognized count.
        /// </summary>
        /// <value>
        /// The recognized count.
        /// </value>
        public int? RecognizedCount { get; set; }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>
        /// The percentage.
        /// </value>
        [XmlIgnore]
        public double Percentage { get; set; }

        /// <summary>
        /// Gets or sets the formatted percentage.
        /// </summary>
        /// <value>
        /// The formatted percentage.
        /// </value>
        [XmlElement("Percentage")]
        public string FormattedPercentage
        {
            // Always written with one decimal, so a value such as 66.67 comes back from XML
            // rounded to one decimal.
            get => this.Percentage.ToString(ApplicationConstants.AudiometryNumberFormatOneDecimalPlaces, CultureInfo.InvariantCulture);
            set => this.Percentage = double.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the stimulus.
        /// </summary>
        /// <value>
        /// The stimulus.
        /// </value>
        public string Stimulus { get; set; }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }
    }
}
