using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="AudiometryBuilderBase{TBuilder}" />
/// <inheritdoc cref="IAudiometryBuilder" />
[Serializable]
public class AudiometryBuilder : AudiometryBuilderBase<IAudiometryBuilder>
{
    /// <param name="nameFunc">The <see cref="IAudiometryMeasurements.Name" /> function.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    public AudiometryBuilder(Func<ITestData, string> nameFunc, ILogger? logger = default) : base(nameFunc, logger)
    {
    }

    /// <param name="nameProvider">The <see cref="INameProvider" />.</param>
    /// <param name="logger">
    /// The <see cref="ILogger" />, which is used for logging. It can also be <c>null</c> to disable
    /// logging.
    /// </param>
    public AudiometryBuilder(INameProvider nameProvider, ILogger? logger = default) : base(nameProvider, logger)
    {
    }

    /// <summary>
    /// Returns this builder so chained calls keep the IAudiometryBuilder type.
    /// </summary>
    protected override IAudiometryBuilder GetBuilder() => this;
}
