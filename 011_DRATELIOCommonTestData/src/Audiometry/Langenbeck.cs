/*
 * Tone record preset to HL measurement and manual threshold, with no condition and no
 * bone-conduction line style.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Langenbeck : Tone
  {
    public Langenbeck()
    {
      this.MeasurementType = SubMeasurementTypesEnum.HL;
      this.Condition = null;
      this.ThresholdMethod = ThresholdMethodEnum.Manual;
      this.BoneLineStyle = BCLineStyleEnum.None;
    }
  }
}
