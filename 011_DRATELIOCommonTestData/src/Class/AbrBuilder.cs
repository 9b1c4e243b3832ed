using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="IAbrBuilder" />
[Serializable]
public class AbrBuilder : BuilderBase<IAbrBuilder, IAbrMeasurements>, IAbrBuilder
{
    /// <param name="nameFunc">The <see cref="IAudiometryMeasurements.Name" /> function.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    public AbrBuilder(Func<ITestData, string> nameFunc, ILogger? logger = default) : base(nameFunc, logger)
    {
    }

    /// <param name="nameProvider">The <see cref="INameProvider" />.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    public AbrBuilder(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    /// <summary>
    /// Lets the shared builder steps return this concrete builder for chaining.
    /// </summary>
    protected override IAbrBuilder GetBuilder() => this;

    /// <inheritdoc />
    public IAbrBuilder AddAbrItems(AuditoryBrainstemResponse[]? abrItems)
    {
        // Needs at least one non-null entry and a record holding AbrMeasurements; an all-null
        // array keeps the previous list and only logs a warning.
        if (abrItems != null && abrItems.Any(abr => abr != null) && TestData?.Get<IAbrMeasurements>() is AbrMeasurements measurements)
        {
            // Null entries are dropped, so the stored array can be shorter than the input.
            measurements.AuditoryBrainstemResponseList = abrItems.Where(abr => abr != null).ToArray();

            // The record name is rebuilt after each change because it may depend on the content.
            TestData.Name = NameProvider?.GetName(TestData);
        }
        else
        {
            // Also reached when Initialize was not called or the record holds a different
            // measurement type.
            Logger?.LogWarning(GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "List of auditory brainstem response", "null or empty", 73);
        }

        return this;
    }
}
