/*
 * Holds one right-ear and one left-ear integer intensity as a pair.
 */
namespace DRATELIO.Common.TestData.Audiometry
{
  public class IntensityPair
  {
    public int RightEarIntensity { get; set; }
    public int LeftEarIntensity { get; set; }
  }
}
