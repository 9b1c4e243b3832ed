namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// Describes a data point of a ABR test.
    /// </summary>
    public class AbrPoint
    {
        /// <summary>
        /// Gets or sets the time point value.
        /// </summary>
        /// <value>
        /// the time.
        /// </value>
        public double Time { get; set; }

        /// <summary>
        /// Gets or sets the calculated detection percentage.
        /// </summary>
        /// <value>
        /// the detection percentage.
        /// </value>
        public double DetectionPercentage { get; set; }
    }
}
