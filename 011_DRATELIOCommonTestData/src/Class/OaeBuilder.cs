/*
 * Sets the OAE items on the record the base class exposes as TestData, then renames that record
 * from its updated contents. Each call returns the builder itself, so calls can be chained through
 * IOaeBuilder.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="IOaeBuilder" />
[Serializable]
public class OaeBuilder : BuilderBase<IOaeBuilder, IOaeMeasurements>, IOaeBuilder
{
    public OaeBuilder(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    protected override IOaeBuilder GetBuilder() => this;

    /// <inheritdoc />
    public IOaeBuilder AddOaeItems(OtoacousticEmission[]? oaeItems)
    {
        // The update happens only when the array is non-null and the record holds OaeMeasurements;
        // otherwise a warning is logged and nothing changes. Null entries are dropped, so [a,
        // null, b] stores two items. An empty, non-null array still takes this branch and stores
        // an empty list.
        if (oaeItems != null && TestData?.Get<IOaeMeasurements>() is OaeMeasurements measurements)
        {
            measurements.OaeList = oaeItems.Where(oae => oae != null).ToArray();
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "list of otoacoustic emission", "null or empty");
        }

        return this;
    }
}
