/*
 * Holds pressure and volume limits and formats them through a resource string; volumes are rounded
 * to one decimal away from zero in invariant culture, so 0.25 becomes "0.3".
 */
using System;
using System.Globalization;

namespace DRATELIO.Common.TestData.Impedance.AdvancedData;

public class NormativeBox
{
    public int MaxPressure { get; set; }

    public double MaxVolume { get; set; }

    public int MinPressure { get; set; }

    public double MinVolume { get; set; }

    /// <inheritdoc />
    public override string ToString() => string.Format(Resources.Strings.UI_Impedance_AdvancedData_NormativeBoxInfo, MinPressure, MaxPressure, Math.Round(MinVolume, 1, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture), Math.Round(MaxVolume, 1, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture));
}
