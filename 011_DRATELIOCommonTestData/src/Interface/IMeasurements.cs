/*
 * Marker interfaces, one per measurement kind, all deriving from IMeasurements so that records and
 * builders can be typed by kind. Only audiometry and ABR expose their data through these
 * interfaces; the other kinds are read through their concrete classes.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Audiometry;

namespace DRATELIO.Common.TestData.Interface;

public interface IMeasurements
{
    /// <summary>
    /// In the shown implementations this is true only when the object is itself a T; the list-based
    /// kinds also need at least one list item.
    /// </summary>
    bool HasData<T>() where T : IMeasurements;
}

public interface IAudiometryMeasurements : IMeasurements
{
    IEnumerable<Tone> ToneAudiometries { get; }

    IEnumerable<Speech> SpeechAudiometries { get; }

    IEnumerable<Sin> SinAudiometries { get; }

    IEnumerable<QuickSin> QuickSinAudiometries { get; }

    IEnumerable<Sisi> SisiAudiometries { get; }

    IEnumerable<Ablb> AblbAudiometries { get; }

    IEnumerable<Mlb> MlbAudiometries { get; }

    IEnumerable<ToneDecay> ToneDecayAudiometries { get; }

    IEnumerable<Langenbeck> LangenbeckAudiometries { get; }

    PureToneAverages PureToneAverages { get; }

    bool HasPureToneAverages { get; }
}

public interface IAbrMeasurements : IMeasurements
{
    IEnumerable<AuditoryBrainstemResponse> AuditoryBrainstemResponses { get; }
}

public interface IImpedanceMeasurements : IMeasurements
{
}

public interface ILaermMeasurements : IMeasurements
{
}

public interface IOaeMeasurements : IMeasurements
{
}

public interface INotScreenedMeasurements : IMeasurements
{
}
