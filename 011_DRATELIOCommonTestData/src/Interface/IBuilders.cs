/*
 * Fluent builder contracts for each record kind: audiometry, ABR, impedance, noise and OAE. Each
 * Add method returns its own builder interface so calls can chain, and every builder hands back
 * its record through ITestDataProvider. ITestDataBuilder combines all five, so one object offers
 * every Add method. Its Initialize call chooses which measurement kind the record holds.
 */
using System;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Laerm;
using DRATELIO.Common.TestData.Oae;

namespace DRATELIO.Common.TestData.Interface;

/// <summary>
/// Gives the record a builder has made.
/// </summary>
public interface ITestDataProvider
{
    /// <summary>
    /// Returns the record that the Add calls have filled so far.
    /// </summary>
    ITestData GetTestData();
}

/// <summary>
/// Builds a record of the kind chosen by <see cref="Initialize{T}" />.
/// </summary>
public interface ITestDataBuilder : IImpedanceBuilder, IAudiometryBuilder, ILaermBuilder, IOaeBuilder, IAbrBuilder
{
    /// <summary>
    /// The type argument names the measurement kind through its IMeasurements interface. If
    /// createDate is omitted, it is default(DateTimeOffset), the zero value.
    /// </summary>
    ITestDataBuilder Initialize<T>(DateTimeOffset createDate = default) where T : IMeasurements;

    /// <summary>
    /// Redeclared with new so that, on the combined builder, this call returns ITestDataBuilder and
    /// chaining keeps every kind's Add methods. Without it, the five inherited versions, which
    /// differ only in return type, would make the call ambiguous.
    /// </summary>
    new ITestDataBuilder AddDeviceInformation(DeviceInformation deviceInformation);
}

/// <summary>
/// Builds an audiometry record.
/// </summary>
public interface IAudiometryBuilder : ITestDataProvider
{
    IAudiometryBuilder AddDeviceInformation(DeviceInformation deviceInformation);

    IAudiometryBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems);

    IAudiometryBuilder AddSpeechAudiometryItems(Speech[] speechAudiometryItems);

    IAudiometryBuilder AddSinAudiometryItems(Sin[] sinAudiometryItems);

    IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[] quickSinAudiometryItems);

    IAudiometryBuilder AddSisiAudiometryItems(Sisi[] sisiAudiometryItems);

    IAudiometryBuilder AddAblbAudiometryItems(Ablb[] ablbAudiometryItems);

    IAudiometryBuilder AddMlbAudiometryItems(Mlb[] mlbAudiometryItems);

    IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[] toneDecayAudiometryItems);

    IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[] langenbeckAudiometryItems);

    IAudiometryBuilder AddPureToneAverages(PureToneAverages pureToneAverages);

    IAudiometryBuilder AddHearingProtection(HearingProtection hearingProtection);
}

/// <summary>
/// Builds an ABR record.
/// </summary>
public interface IAbrBuilder : ITestDataProvider
{
    IAbrBuilder AddDeviceInformation(DeviceInformation deviceInformation);

    IAbrBuilder AddAbrItems(AuditoryBrainstemResponse[] abrItems);
}

/// <summary>
/// Builds an impedance record.
/// </summary>
public interface IImpedanceBuilder : ITestDataProvider
{
    IImpedanceBuilder AddDeviceInformation(DeviceInformation deviceInformation);

    IImpedanceBuilder AddETF1Items(ETF1[] etf1Items);

    IImpedanceBuilder AddETF2Items(ETF2[] etf2Items);

    IImpedanceBuilder AddReflexDecayItems(ReflexDecay[] reflexDecay);

    IImpedanceBuilder AddReflexItems(Reflex[] reflexItems);

    IImpedanceBuilder AddTympanogramItems(Tympanogram[] tympanogramItems);
}

/// <summary>
/// Builds a noise (Laerm) record.
/// </summary>
public interface ILaermBuilder : ITestDataProvider
{
    ILaermBuilder AddDeviceInformation(DeviceInformation deviceInformation);

    /// <summary>
    /// These have the same signatures as in IAudiometryBuilder but return ILaermBuilder.
    /// ITestDataBuilder redeclares neither, so through it the caller picks one by viewing the
    /// builder as IAudiometryBuilder or ILaermBuilder.
    /// </summary>
    ILaermBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems);

    ILaermBuilder AddPureToneAverages(PureToneAverages pureToneAverages);

    ILaermBuilder AddLaerm(LaermBase laerm);
}

/// <summary>
/// Builds an OAE record.
/// </summary>
public interface IOaeBuilder : ITestDataProvider
{
    IOaeBuilder AddDeviceInformation(DeviceInformation deviceInformation);

    IOaeBuilder AddOaeItems(OtoacousticEmission[] oaeItems);
}
