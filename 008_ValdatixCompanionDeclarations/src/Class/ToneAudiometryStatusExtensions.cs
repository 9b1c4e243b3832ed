using DRATELIO.Common.TestData.Enums;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Declarations.Class;

public static class ToneAudiometryStatusExtensions
{
    /// <summary>
    /// The screening result of one tone as shown in the export columns.
    /// </summary>
    public static string ToLocalizedResult(this ToneAudiometryStatus status) => status switch
    {
        ToneAudiometryStatus.Heard => Strings.ScreeningResult_Pass,
        ToneAudiometryStatus.NotHeard => Strings.ScreeningResult_Fail,
        ToneAudiometryStatus.Undefined => Strings.ScreeningResult_Incomplete,
        _ => string.Empty,
    };

    /// <summary>
    /// The suffix written after a threshold's intensity: "N/R" when not heard, nothing otherwise.
    /// </summary>
    public static string ToStatusString(this ToneAudiometryStatus status) =>
        status == ToneAudiometryStatus.NotHeard ? Strings.Common_NR : string.Empty;
}
