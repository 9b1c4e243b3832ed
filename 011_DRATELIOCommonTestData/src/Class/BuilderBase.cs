using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="ITestDataProvider" />
public abstract class BuilderBase<TBuilder, TMeasurement> : ITestDataProvider
    where TBuilder : ITestDataProvider
    where TMeasurement : IMeasurements
{
    /// <param name="nameFunc">The <see cref="IAudiometryMeasurements.Name" /> function.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    protected BuilderBase(Func<ITestData, string> nameFunc, ILogger? logger = default) : this(new NameProvider(nameFunc), logger)
    {
    }

    /// <param name="nameProvider">The <see cref="INameProvider" />.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    protected BuilderBase(INameProvider nameProvider, ILogger? logger = default)
    {
        // The name provider is used after each list is set; when the name provider is null, those
        // steps set the name to null.
        NameProvider = nameProvider;
        Logger = logger;
    }

    /// <summary>
    /// Stays null until Initialize runs; each Add step logs a warning and does nothing while it is
    /// null.
    /// </summary>
    protected ITestData? TestData { get; set; }

    protected INameProvider? NameProvider { get; }

    protected ILogger? Logger { get; }

    /// <inheritdoc />
    public TBuilder Initialize(DateTimeOffset createDate = default)
    {
        // Replaces any earlier record, so data added before this call is lost; call it before any
        // Add step.
        TestData = TestDataFactory.GetNew<TMeasurement>(createDate);

        return GetBuilder();
    }

    /// <inheritdoc />
    public TBuilder AddDeviceInformation(DeviceInformation? deviceInformation)
    {
        if (deviceInformation != null && TestData != null)
        {
            // Stores a copy, so later changes to the caller's object do not reach the record.
            TestData.DeviceInformation = Extensions.Clone(deviceInformation);
        }
        else
        {
            Logger?.LogWarning(GetBuilder().GetType(), Resources.Strings.UI_Loggers_SetTo_ListCivi, null, "device information", "null", 121);
        }

        return GetBuilder();
    }

    protected abstract TBuilder GetBuilder();

    /// <inheritdoc />
    public ITestData GetTestData() => TestData ?? throw new InvalidOperationException(Resources.Strings.UI_Exceptions_TestDataIsNull_ListCivi);
}
