/*
 * Fluent steps that put tone audiometry items, pure tone averages and a LaermBase object into the
 * LaermMeasurements of the builder's TestData, returning the builder each time. Missing input, or
 * measurements of another type, only log a warning and change nothing.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Laerm;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="ILaermBuilder" />
[Serializable]
public class LaermBuilder : BuilderBase<ILaermBuilder, ILaermMeasurements>, ILaermBuilder
{
    public LaermBuilder(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    protected override ILaermBuilder GetBuilder() => this;

    /// <inheritdoc />
    public ILaermBuilder AddToneAudiometryItems(Tone[]? toneAudiometryItems)
    {
        if (toneAudiometryItems != null && TestData?.Get<ILaermMeasurements>() is LaermMeasurements measurements)
        {
            // Null tones are dropped before storing, so [t1, null] is stored as [t1]; the name is
            // then recomputed.
            measurements.ToneAudiometryList = toneAudiometryItems.Where(tone => tone != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of tone audiometry", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public ILaermBuilder AddPureToneAverages(PureToneAverages? pureToneAverages)
    {
        if (pureToneAverages != null && TestData?.Get<ILaermMeasurements>() is LaermMeasurements measurements)
        {
            // Unlike the other two steps, this one does not recompute TestData.Name, so adding
            // averages leaves the name as it was.
            measurements.PureToneAverages = pureToneAverages;
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "pure tone averages", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public ILaermBuilder AddLaerm(LaermBase? laerm)
    {
        if (laerm != null && TestData?.Get<ILaermMeasurements>() is LaermMeasurements measurements)
        {
            // The LaermBase object is stored as given, replacing any earlier one, and the name is
            // then recomputed to match.
            measurements.Laerm = laerm;
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "noise measurement", "null");
        }

        return this;
    }
}
