/*
 * Holds a single-frequency record for both ears, shown in one audiogram, as an array of right and
 * left intensity pairs.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Ablb : AudiometryBase
  {
    public Ablb()
    {
      DisplayType = DisplayTypeEnum.OneAudiogram;
      EarSide = EarSide.Both;
    }

    public int Frequency { get; set; }
    public IntensityPair[] IntensityPairs { get; set; }
  }
}
