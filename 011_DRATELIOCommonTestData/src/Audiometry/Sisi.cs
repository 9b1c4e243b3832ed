using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// A Sisi test, shown as a table, with one Result per tested frequency.
    /// </summary>
    public class Sisi : AudiometryBase
    {
        public Sisi()
        {
            this.DisplayType = DisplayTypeEnum.Table;
        }

        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>
        /// The results.
        /// </value>
        public Result[] Results { get; set; }

        /// <summary>
        /// Gets or sets the available air frequencies.
        /// </summary>
        /// <value>
        /// The available air frequencies.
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
    }
}
