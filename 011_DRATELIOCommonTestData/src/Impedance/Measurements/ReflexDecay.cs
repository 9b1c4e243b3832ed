/*
 * Holds one reflex decay measurement for XML serialization. ToString builds a label: for a pure
 * tone it formats Frequency, otherwise StimulusType, and in both cases it appends the formatted
 * Level. Duration starts at 12 on new instances, and deserialization keeps that value when the
 * element is absent.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Impedance.Measurements;

public class ReflexDecay
{
    public double? Decay { get; set; }

    public EarSide EarSide { get; set; }

    public int Frequency { get; set; }

    public bool IsReversed { get; set; }

    public double Level { get; set; }

    public string? DratelioDBIDMessen { get; set; }

    public int Marker { get; set; }

    public ReflexMode Mode { get; set; }

    public int NumberOfPoints { get; set; }

    public double Pressure { get; set; }

    public string? Sensitivity { get; set; }

    public bool? ShowEarSidesInterchanged { get; set; }

    [XmlElement]
    public MeasurementStatus? Status { get; set; }

    public StimulusType StimulusType { get; set; }

    /// <summary>
    /// Samples are kept in two separate arrays; nothing here checks that their lengths match each
    /// other or NumberOfPoints.
    /// </summary>
    public double[]? XAxisData { get; set; }

    public double[]? YAxisData { get; set; }

    /// <summary>
    /// Dauer des Reflexdecay in Sekunden.
    /// </summary>
    public double Duration { get; set; } = 12;

    /// <inheritdoc />
    public override string ToString() => StimulusType == StimulusType.PureTone
                                             ? string.Format(Resources.Strings.UI_ResultViews_ReflexDecay_Tone_ListCivi, Frequency) + string.Format(Resources.Strings.UI_ResultViews_ReflexDecay_Level_ListCivi, Level)
                                             : string.Format(Resources.Strings.UI_ResultViews_ReflexDecay_Stimulus_ListCivi, StimulusType) + string.Format(Resources.Strings.UI_ResultViews_ReflexDecay_Level_ListCivi, Level);
}
