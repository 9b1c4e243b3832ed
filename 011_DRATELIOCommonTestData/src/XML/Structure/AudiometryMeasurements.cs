/*
 * Holds audiometry results read from or written to XML. There is one serialized array per test
 * kind, each with an XmlIgnore enumerable view and flags derived from it. A private concatenation
 * of all nine lists, always in the order tone, speech, SIN, quick SIN, SISI, ABLB, MLB, tone
 * decay, Langenbeck, feeds the ear side, the display settings, configuration updates and the
 * per-ear data checks. Merge appends another instance's entries to these arrays, and every derived
 * member treats a null array as having no entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.XML.Structure;

/// <summary>
/// Defines the audiometry data stored in xml files.
/// </summary>
[XmlType("AudiogramMeasurements")]
public class AudiometryMeasurements : Measurements, IAudiometryMeasurements, IMeasurements
{
    /// <summary>
    /// Gets the tone audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Tone> ToneAudiometries => ToneAudiometryList;

    /// <summary>
    /// Gets the speech audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Speech> SpeechAudiometries => SpeechAudiometryList;

    /// <summary>
    /// Gets the SIN audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Sin> SinAudiometries => SinAudiometryList;

    /// <summary>
    /// Gets the quick SIN audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<QuickSin> QuickSinAudiometries => QuickSinAudiometryList;

    /// <summary>
    /// Gets the SISI audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Sisi> SisiAudiometries => SisiAudiometryList;

    /// <summary>
    /// Gets the ABLB audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Ablb> AblbAudiometries => AblbAudiometryList;

    /// <summary>
    /// Gets the MLB audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Mlb> MlbAudiometries => MlbAudiometryList;

    /// <summary>
    /// Gets the tone decay audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<ToneDecay> ToneDecayAudiometries => ToneDecayAudiometryList;

    /// <summary>
    /// Gets the Langenbeck audiometries.
    /// </summary>
    [XmlIgnore]
    public IEnumerable<Langenbeck> LangenbeckAudiometries => LangenbeckAudiometryList;

    /// <summary>
    /// Gets the all audiometries.
    /// </summary>
    [XmlIgnore]
    private IEnumerable<AudiometryBase> AllAudiometries =>
        (ToneAudiometries ?? Enumerable.Empty<AudiometryBase>()).Concat(SpeechAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(SinAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(QuickSinAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(SisiAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(AblbAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(MlbAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(ToneDecayAudiometries ?? Enumerable.Empty<AudiometryBase>())
            .Concat(LangenbeckAudiometries ?? Enumerable.Empty<AudiometryBase>());


    /// <summary>
    /// These serialized arrays stay null when the XML omits them. The matching IEnumerable views
    /// return the same array reference, so a null array also makes its view null, and readers guard
    /// with ?? or ?. for that reason.
    /// </summary>
    public Tone[] ToneAudiometryList { get; set; }

    public Speech[] SpeechAudiometryList { get; set; }

    public Sin[] SinAudiometryList { get; set; }

    public QuickSin[] QuickSinAudiometryList { get; set; }

    public Sisi[] SisiAudiometryList { get; set; }

    public Ablb[] AblbAudiometryList { get; set; }

    public Mlb[] MlbAudiometryList { get; set; }

    public ToneDecay[] ToneDecayAudiometryList { get; set; }

    public Langenbeck[] LangenbeckAudiometryList { get; set; }

    public HearingProtection HearingProtection { get; set; }

    /// <summary>
    /// Defaults to PureToneAverages.Null rather than null, which HasPureToneAverages relies on by
    /// calling HasAnyData directly.
    /// </summary>
    public PureToneAverages PureToneAverages { get; set; } = PureToneAverages.Null;

    /// <summary>
    /// The "?.Any(...) == true" pattern turns the null produced by a missing array into false. The
    /// flags below follow the same pattern.
    /// </summary>
    [XmlIgnore]
    public bool HasManualToneAudiometry => ToneAudiometryList?.Any(t => ThresholdMethodEnum.Manual == t.ThresholdMethod) == true;

    [XmlIgnore]
    public bool HasScreeningToneAudiometry => ToneAudiometryList?.Any(t => ThresholdMethodEnum.Screening == t.ThresholdMethod) == true;

    [XmlIgnore]
    public bool HasAutomaticToneAudiometry => ToneAudiometryList?.Any(t => ThresholdMethodEnum.HughsonWestlake == t.ThresholdMethod) == true;

    [XmlIgnore]
    public bool HasSecondaryManualToneAudiometry => ToneAudiometryList?.Any(t => ThresholdMethodEnum.SecondaryManual == t.ThresholdMethod) == true;

    /// <summary>
    /// True only if at least one tone entry has a non-empty Thresholds array, so tone entries
    /// without thresholds don't count.
    /// </summary>
    [XmlIgnore]
    public bool HasThresholds => ToneAudiometryList?.Any(t => t.Thresholds.Length != 0) == true;

    [XmlIgnore]
    public bool HasSpeechAudiometry => SpeechAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasScores => SpeechAudiometryList?.Any(s => s.Scores.Length != 0) == true;

    /// <summary>
    /// Unlike the other flags, this one takes no part in EarSide or HasData.
    /// </summary>
    [XmlIgnore]
    public bool HasPureToneAverages => PureToneAverages.HasAnyData;

    /// <summary>
    /// The second test matches on the runtime array type. If SpeechAudiometryList holds an empty
    /// Freiburger[], the OfType check is false but the type test is true.
    /// </summary>
    [XmlIgnore]
    public bool HasFreiburgerAudiometry => SpeechAudiometries?.OfType<Freiburger>().Any() == true || SpeechAudiometries is Freiburger[];

    [XmlIgnore]
    public bool HasSinAudiometry => SinAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasQuickSinAudiometry => QuickSinAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasSisiAudiometry => SisiAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasAblbAudiometry => AblbAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasMlbAudiometry => MlbAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasToneDecayAudiometry => ToneDecayAudiometryList?.Any() == true;

    [XmlIgnore]
    public bool HasLangenbeckAudiometry => LangenbeckAudiometryList?.Any() == true;

    [XmlIgnore]
    public EarSide EarSide
    {
        get
        {
            // At least one entry must exist before First is called below. Otherwise the ear side
            // is Undefined.
            if (HasManualToneAudiometry ||
                HasScreeningToneAudiometry ||
                HasAutomaticToneAudiometry ||
                HasSecondaryManualToneAudiometry ||
                HasSpeechAudiometry ||
                HasSinAudiometry ||
                HasQuickSinAudiometry ||
                HasSisiAudiometry ||
                HasAblbAudiometry ||
                HasMlbAudiometry ||
                HasToneDecayAudiometry ||
                HasLangenbeckAudiometry)
            {
                // Because of the condition above, the first entry in the fixed order sets the
                // reference side.
                var firstEarSide = AllAudiometries.First().EarSide;

                // Any entry on a different side yields Both. For example, a Left tone entry plus a
                // Right speech entry gives Both, while only Right entries give Right.
                return AllAudiometries.Any(a => a.EarSide != firstEarSide) ? EarSide.Both : firstEarSide;
            }

            return EarSide.Undefined;
        }
    }

    /// <summary>
    /// Read from the first entry in the fixed order only. It is null when no entry exists.
    /// </summary>
    [XmlIgnore]
    public bool? ShowsEarSidesInterchanged => AllAudiometries.FirstOrDefault()?.ShowEarSidesInterchanged;

    /// <summary>
    /// Null when there is no entry or when the first entry's value is Undefined; otherwise it is
    /// that first entry's value. SymbolSet and BoneLineStyle below follow the same rule.
    /// </summary>
    [XmlIgnore]
    public DisplayTypeEnum? DisplayType => AllAudiometries.FirstOrDefault()?.DisplayType is DisplayTypeEnum displayType and not DisplayTypeEnum.Undefined ? AllAudiometries.First().DisplayType : null;

    [XmlIgnore]
    public AudiogramSymbolSetEnum? SymbolSet => AllAudiometries.FirstOrDefault()?.SymbolSet is AudiogramSymbolSetEnum symbolSet and not AudiogramSymbolSetEnum.Undefined ? AllAudiometries.First().SymbolSet : null;

    [XmlIgnore]
    public BCLineStyleEnum? BoneLineStyle => AllAudiometries.FirstOrDefault()?.BoneLineStyle is BCLineStyleEnum boneLineStyle and not BCLineStyleEnum.Undefined ? AllAudiometries.First().BoneLineStyle : null;

    /// <summary>
    /// Passes the configuration to every entry of every list in the fixed order. It does nothing
    /// when all lists are null or empty.
    /// </summary>
    public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
    {
        foreach (var audiometry in AllAudiometries)
        {
            audiometry.UpdateFrom(deviceConfiguration);
        }
    }

    /// <summary>
    /// True only if this instance is a T and at least one flagged list has data. PureToneAverages
    /// and HearingProtection are not considered.
    /// </summary>
    public bool HasData<T>() where T : IMeasurements
    {
        return this is T && (HasManualToneAudiometry ||
               HasScreeningToneAudiometry ||
               HasAutomaticToneAudiometry ||
               HasSecondaryManualToneAudiometry ||
               HasSpeechAudiometry ||
               HasSinAudiometry ||
               HasQuickSinAudiometry ||
               HasSisiAudiometry ||
               HasAblbAudiometry ||
               HasMlbAudiometry ||
               HasToneDecayAudiometry ||
               HasLangenbeckAudiometry);
    }

    public bool HasData<T>(EarSide earSide) where T : IMeasurements
    {
        // Both is checked as two separate single-side queries.
        if (EarSide.Both == earSide)
        {
            // For example, one Right tone entry and one Left speech entry give true. An entry
            // whose own EarSide is Both matches neither query, so it alone gives false.
            return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
        }

        // Requires an exact match between an entry's EarSide and the requested side.
        return this is T && AllAudiometries.Any(t => earSide == t.EarSide);
    }

    /// <summary>
    /// Appends the other instance's entries after this instance's, keeping duplicates.
    /// HearingProtection and PureToneAverages are left unchanged.
    /// </summary>
    public void Merge(IMeasurements measurements)
    {
        // Any argument that is not an IAudiometryMeasurements is rejected with
        // NotImplementedException, before any list is touched.
        if (measurements is not IAudiometryMeasurements audiometryMeasurements)
        {
            throw new NotImplementedException(nameof(AudiometryMeasurements));
        }

        // A null list on the other side leaves this list as it is. A null list here is treated as
        // empty, so the result is a copy of the other list.
        if (audiometryMeasurements.ToneAudiometries != null)
        {
            // ToArray builds a new array. For example, 2 own tone entries and 3 incoming give a
            // new 5-element array with the own entries first. Callers holding the old array or its
            // view don't see the additions.
            ToneAudiometryList = (ToneAudiometryList ?? Array.Empty<Tone>()).Concat(audiometryMeasurements.ToneAudiometries).ToArray();
        }

        if (audiometryMeasurements.SpeechAudiometries != null)
        {
            SpeechAudiometryList = (SpeechAudiometryList ?? Array.Empty<Speech>()).Concat(audiometryMeasurements.SpeechAudiometries).ToArray();
        }

        if (audiometryMeasurements.SinAudiometries != null)
        {
            SinAudiometryList = (SinAudiometryList ?? Array.Empty<Sin>()).Concat(audiometryMeasurements.SinAudiometries).ToArray();
        }

        if (audiometryMeasurements.QuickSinAudiometries != null)
        {
            QuickSinAudiometryList = (QuickSinAudiometryList ?? Array.Empty<QuickSin>()).Concat(audiometryMeasurements.QuickSinAudiometries).ToArray();
        }

        if (audiometryMeasurements.SisiAudiometries != null)
        {
            SisiAudiometryList = (SisiAudiometryList ?? Array.Empty<Sisi>()).Concat(audiometryMeasurements.SisiAudiometries).ToArray();
        }

        if (audiometryMeasurements.AblbAudiometries != null)
        {
            AblbAudiometryList = (AblbAudiometryList ?? Array.Empty<Ablb>()).Concat(audiometryMeasurements.AblbAudiometries).ToArray();
        }

        if (audiometryMeasurements.MlbAudiometries != null)
        {
            MlbAudiometryList = (MlbAudiometryList ?? Array.Empty<Mlb>()).Concat(audiometryMeasurements.MlbAudiometries).ToArray();
        }

        if (audiometryMeasurements.ToneDecayAudiometries != null)
        {
            ToneDecayAudiometryList = (ToneDecayAudiometryList ?? Array.Empty<ToneDecay>()).Concat(audiometryMeasurements.ToneDecayAudiometries).ToArray();
        }

        if (audiometryMeasurements.LangenbeckAudiometries != null)
        {
            // Langenbeck is the last of the nine lists. Every list follows the same rules.
            LangenbeckAudiometryList = (LangenbeckAudiometryList ?? Array.Empty<Langenbeck>()).Concat(audiometryMeasurements.LangenbeckAudiometries).ToArray();
        }
    }
}
