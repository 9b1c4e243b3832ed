namespace DRATELIO.Common.TestData.Resources;

/// <summary>
/// Strongly typed access to Strings.resx (written by hand in the form ResGen gives).
/// </summary>
internal static class Strings
{
    private static System.Resources.ResourceManager m_resourceManager;

    internal static System.Resources.ResourceManager ResourceManager => m_resourceManager ??= new System.Resources.ResourceManager("DRATELIO.Common.TestData.Resources.Strings", typeof(Strings).Assembly);

    internal static string UI_Exceptions_TestDataIsNull_ListCivi => ResourceManager.GetString(nameof(UI_Exceptions_TestDataIsNull_ListCivi));

    internal static string UI_Impedance_AdvancedData_NormativeBoxInfo => ResourceManager.GetString(nameof(UI_Impedance_AdvancedData_NormativeBoxInfo));

    internal static string UI_Loggers_SetTo_ListCivi => ResourceManager.GetString(nameof(UI_Loggers_SetTo_ListCivi));

    internal static string UI_Loggers_fmt_SerializationExceptionForType_ListCivi => ResourceManager.GetString(nameof(UI_Loggers_fmt_SerializationExceptionForType_ListCivi));

    internal static string UI_ResultViews_ReflexDecay_Level_ListCivi => ResourceManager.GetString(nameof(UI_ResultViews_ReflexDecay_Level_ListCivi));

    internal static string UI_ResultViews_ReflexDecay_Stimulus_ListCivi => ResourceManager.GetString(nameof(UI_ResultViews_ReflexDecay_Stimulus_ListCivi));

    internal static string UI_ResultViews_ReflexDecay_Tone_ListCivi => ResourceManager.GetString(nameof(UI_ResultViews_ReflexDecay_Tone_ListCivi));
}
