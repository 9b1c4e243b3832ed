namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// Describes an impedance measurement of each channel
    /// </summary>
    public class Impedance
    {
        /// <summary>
        /// Gets or sets the mastoid.
        /// </summary>
        public double Mastoid { get; set; }

        /// <summary>
        /// Gets or sets the vertex.
        /// </summary>
        public double Vertex { get; set; }

        /// <summary>
        /// Gets or sets the ground.
        /// </summary>
        public double Ground { get; set; }
    }
}
