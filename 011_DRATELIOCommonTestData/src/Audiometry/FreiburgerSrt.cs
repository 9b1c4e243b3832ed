/*
 * Stores a threshold point at a fixed 50% with HL and SPL levels, masking levels, and name and
 * index data for a primary test and an optional other test.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class FreiburgerSrt
  {
    // Always 50%
    public int Percentage => 50;

    public double LevelHL { get; set; }
    public double LevelSPL { get; set; }
    public InputTypesEnum SignalType { get; set; }

    [System.Obsolete]
    public int? MaskingLevelHL { get; set; }
    public int? MaskingLevelSPL { get; set; }


    public string TestName { get; set; }
    public string TestGroupName { get; set; }
    public int Index { get; set; }

    public int? OtherMaskingLevelSPL { get; set; }
    public string OtherTestName { get; set; }
    public string OtherTestGroupName { get; set; }
    public int? OtherIndex { get; set; }
    /// <summary>
    /// This is one point when OtherIndex is null or -1; for example, OtherIndex 3 gives false.
    /// </summary>
    public bool IsSinglePoint => -1 == this.OtherIndex.GetValueOrDefault(-1);
    /// <summary>
    /// Takes the larger of both indices, with a null OtherIndex counted as -1; for example, Index 2
    /// and OtherIndex 5 give 5.
    /// </summary>
    public int ReferenceIndex => System.Math.Max(this.Index, this.OtherIndex.GetValueOrDefault(-1));
  }
}
