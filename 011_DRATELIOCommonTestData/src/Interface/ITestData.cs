using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;

namespace DRATELIO.Common.TestData.Interface;

/// <summary>
/// One test record: its name, the device that made it and its measurements.
/// </summary>
public interface ITestData
{
    string? Name { get; set; }

    DeviceInformation? DeviceInformation { get; set; }

    /// <summary>
    /// The measurements as <typeparamref name="T" />, or null when they are of another kind.
    /// </summary>
    T Get<T>() where T : IMeasurements;

    bool HasData<T>() where T : IMeasurements;

    /// <summary>
    /// The record as signed XML (UTF-8).
    /// </summary>
    byte[] ToBytes(ILogger? logger = null);

    /// <summary>
    /// Called when the record read back carries no valid signature.
    /// </summary>
    void HandleUnsignedInformation();
}
