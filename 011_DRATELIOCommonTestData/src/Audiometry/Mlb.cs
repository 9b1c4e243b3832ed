/*
 * Audiometry record holding threshold pairs, preset to display as two audiograms.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Mlb : AudiometryBase
  {
    public Mlb()
    {
      DisplayType = DisplayTypeEnum.TwoAudiograms;
    }

    public ThresholdPair[] ThresholdPairs { get; set; }
  }
}
