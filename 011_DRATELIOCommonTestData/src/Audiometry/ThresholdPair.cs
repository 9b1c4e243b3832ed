/*
 * Holds two frequency and intensity pairs as plain settable integers, without validation.
 */
namespace DRATELIO.Common.TestData.Audiometry
{
    public class ThresholdPair
    {
        public int Frequency1 { get; set; }

        public int Intensity1 { get; set; }

        public int Frequency2 { get; set; }

        public int Intensity2 { get; set; }
    }
}
