/*
 * Fills the audiometry measurements of the test data that BuilderBase creates, one measurement
 * list or value per call, and returns itself so calls can be chained. Initialize must run first:
 * until then TestData is null, so every setter skips its assignment and only logs a warning. Each
 * list setter stores the array without its null entries and then asks NameProvider to recompute
 * TestData.Name, so the name reflects the lists set so far. Setters also need
 * Get<IAudiometryMeasurements>() to yield the concrete AudiometryMeasurements. The explicit
 * AddDeviceInformation forwards to the base and casts with as, giving null if GetBuilder's result
 * is not an IAudiometryBuilder.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class;

/// <summary>
/// Provides the <see cref="ITestData" /> for the <see cref="IAudiometryMeasurements" />.
/// </summary>
/// <inheritdoc cref="IAudiometryBuilder" />
public abstract class AudiometryBuilderBase<TBuilder> : BuilderBase<TBuilder, IAudiometryMeasurements>, IAudiometryBuilder
    where TBuilder : ITestDataProvider
{
    /// <inheritdoc cref="BuilderBase{TBuilder,TMeasurement}.BuilderBase(Func{ITestData,string},ILogger)" />
    protected AudiometryBuilderBase(Func<ITestData, string> nameFunc, ILogger? logger = default) : base(nameFunc, logger)
    {
    }

    /// <inheritdoc
    ///     cref="BuilderBase{TBuilder,TMeasurement}.BuilderBase(INameProvider,ILogger)" />
    protected AudiometryBuilderBase(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    /// <inheritdoc />
    IAudiometryBuilder IAudiometryBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => AddDeviceInformation(deviceInformation) as IAudiometryBuilder;


    /// <inheritdoc />
    public IAudiometryBuilder AddToneAudiometryItems(Tone[]? toneAudiometryItems)
    {
        // Falls to the warning when the array is null, when Initialize has not run, or when the
        // measurements are another IAudiometryMeasurements implementation; an empty array passes
        // this check.
        if (toneAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // Example: [a, null, b] is stored as a new array [a, b], so later edits to the
            // caller's array do not reach it; an empty array is stored as the same reference
            // without filtering, which replaces any list set earlier with an empty one.
            measurements.ToneAudiometryList = toneAudiometryItems.Any() ? toneAudiometryItems.Where(tone => tone != null).ToArray() : toneAudiometryItems;

            // Runs after the assignment so the provider sees the new list; if NameProvider is
            // null, Name is set to null.
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            // The same message is logged whether the array was null or the test data was missing,
            // so the log alone does not tell the two apart.
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of tone audiometry", "null or empty", 79);
        }

        // Returns this instance rather than GetBuilder(), so the chain continues through the
        // IAudiometryBuilder view.
        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddSpeechAudiometryItems(Speech[]? speechAudiometryItems)
    {
        // Same checks, filtering and name refresh as the tone setter; only the target list and the
        // log text differ.
        if (speechAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            measurements.SpeechAudiometryList = speechAudiometryItems.Any() ? speechAudiometryItems.Where(speech => speech != null).ToArray() : speechAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of speech audiometry", "null or empty", 102);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddSinAudiometryItems(Sin[]? sinAudiometryItems)
    {
        if (sinAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // A non-empty array always becomes a fresh filtered copy; an empty one is kept as
            // given.
            measurements.SinAudiometryList = sinAudiometryItems.Any() ? sinAudiometryItems.Where(sin => sin != null).ToArray() : sinAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of sin audiometry", "null or empty", 125);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[]? quickSinAudiometryItems)
    {
        if (quickSinAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // Setting this list replaces any earlier value completely; items are not merged with a
            // previous call.
            measurements.QuickSinAudiometryList = quickSinAudiometryItems.Any() ? quickSinAudiometryItems.Where(quickSin => quickSin != null).ToArray() : quickSinAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of sin audiometry", "null or empty", 148);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddSisiAudiometryItems(Sisi[]? sisiAudiometryItems)
    {
        if (sisiAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            measurements.SisiAudiometryList = sisiAudiometryItems.Any() ? sisiAudiometryItems.Where(sisi => sisi != null).ToArray() : sisiAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of sisi audiometry", "null or empty", 171);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddAblbAudiometryItems(Ablb[]? ablbAudiometryItems)
    {
        if (ablbAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // Filtering here also yields an empty array when every entry is null, for example
            // [null, null] becomes [].
            measurements.AblbAudiometryList = ablbAudiometryItems.Any() ? ablbAudiometryItems.Where(ablb => ablb != null).ToArray() : ablbAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of ablb audiometry", "null or empty", 194);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddMlbAudiometryItems(Mlb[]? mlbAudiometryItems)
    {
        if (mlbAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            measurements.MlbAudiometryList = mlbAudiometryItems.Any() ? mlbAudiometryItems.Where(mlb => mlb != null).ToArray() : mlbAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of mlb audiometry", "null or empty", 217);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[]? toneDecayAudiometryItems)
    {
        if (toneDecayAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // The name is refreshed only on this success path, so a rejected call leaves the
            // previous name in place.
            measurements.ToneDecayAudiometryList = toneDecayAudiometryItems.Any() ? toneDecayAudiometryItems.Where(toneDecay => toneDecay != null).ToArray() : toneDecayAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of tone decay audiometry", "null or empty", 241);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[]? langenbeckAudiometryItems)
    {
        if (langenbeckAudiometryItems != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            measurements.LangenbeckAudiometryList = langenbeckAudiometryItems.Any() ? langenbeckAudiometryItems.Where(langenbeck => langenbeck != null).ToArray() : langenbeckAudiometryItems;

            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of langenbeck audiometry", "null or empty", 265);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddPureToneAverages(PureToneAverages? pureToneAverages)
    {
        // Unlike the list setters, the object is stored without copying and the name is not
        // recomputed.
        if (pureToneAverages != null && TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            measurements.PureToneAverages = pureToneAverages;
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "pure tone averages", "null or empty", 285);
        }

        return this;
    }


    /// <inheritdoc />
    public IAudiometryBuilder AddHearingProtection(HearingProtection? hearingProtection)
    {
        // Only the test data is checked, so a null argument is accepted.
        if (TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements measurements)
        {
            // Passing null clears any hearing protection set by an earlier call.
            measurements.HearingProtection = hearingProtection;
        }
        else
        {
            // Reached only when Initialize has not run or the measurements are not an
            // AudiometryMeasurements.
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "test data", "null", 305);
        }

        return this;
    }
}
