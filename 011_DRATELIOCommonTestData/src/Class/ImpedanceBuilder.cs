/*
 * Fluent steps that fill the impedance measurement object held in the builder's TestData with
 * ETF1, ETF2, reflex decay, reflex and tympanogram arrays. Each step drops null entries, replaces
 * the whole list, recomputes the test data name through the name provider, and returns the builder
 * for chaining. A null array, or TestData without an ImpedanceMeasurements object, only logs a
 * warning and changes nothing.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="IImpedanceBuilder" />
[Serializable]
public class ImpedanceBuilder : BuilderBase<IImpedanceBuilder, IImpedanceMeasurements>, IImpedanceBuilder
{
    /// <summary>
    /// When Logger is null, the warning branches below stay silent because they call it through
    /// Logger?.
    /// </summary>
    public ImpedanceBuilder(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    protected override IImpedanceBuilder GetBuilder() => this;

    /// <inheritdoc />
    public IImpedanceBuilder AddETF1Items(ETF1[]? etf1Items)
    {
        // Only the concrete ImpedanceMeasurements is filled; any other implementation of the
        // interface, or missing TestData, takes the warning branch.
        if (etf1Items != null && TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements measurements)
        {
            // Null elements are removed and a new array is assigned, so [a, null, b] is stored as
            // [a, b]; an empty array is accepted and clears the list.
            measurements.ETF1List = etf1Items.Where(etf => etf != null).ToArray();
            // The name is recomputed after every successful step, so it reflects the measurements
            // present at that point; with no name provider it becomes null.
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            // This branch is reached for a null array or a missing measurement object; an empty
            // array goes through the branch above.
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of ETF1", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddETF2Items(ETF2[]? etf2Items)
    {
        if (etf2Items != null && TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements measurements)
        {
            measurements.ETF2List = etf2Items.Where(etf => etf != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of ETF2", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddReflexDecayItems(ReflexDecay[]? reflexDecay)
    {
        if (reflexDecay != null && TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements measurements)
        {
            measurements.ReflexDecayList = reflexDecay.Where(decay => decay != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of reflex decay", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddReflexItems(Reflex[]? reflexItems)
    {
        if (reflexItems != null && TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements measurements)
        {
            measurements.ReflexList = reflexItems.Where(reflex => reflex != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of reflex", "null or empty");
        }

        return this;
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddTympanogramItems(Tympanogram[]? tympanogramItems)
    {
        if (tympanogramItems != null && TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements measurements)
        {
            measurements.TympanogramList = tympanogramItems.Where(tympanogram => tympanogram != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of tympanogram", "null or empty");
        }

        return this;
    }
}
