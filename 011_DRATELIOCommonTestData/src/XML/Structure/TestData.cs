using System.Text;
using System.Xml.Serialization;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure;

/// <summary>
/// One test record; written as the XML root element TestData.
/// </summary>
[XmlRoot("TestData")]
public class TestData<T> : ITestData where T : IMeasurements
{
    public string? Name { get; set; }

    public DeviceInformation? DeviceInformation { get; set; }

    [XmlIgnore]
    public T Measurements { get; set; }

    /// <summary>
    /// The form <see cref="Measurements" /> is written in, so that its element names the measurement kind (xsi:type).
    /// </summary>
    [XmlElement("Measurements")]
    public Measurements? SerializedMeasurements
    {
        get => Measurements as Measurements;
        set => Measurements = value is T measurements ? measurements : default;
    }

    public TMeasurements Get<TMeasurements>() where TMeasurements : IMeasurements => Measurements is TMeasurements measurements ? measurements : default;

    public bool HasData<TMeasurements>() where TMeasurements : IMeasurements => Measurements?.HasData<TMeasurements>() == true;

    public byte[] ToBytes(ILogger? logger = null) => Encoding.UTF8.GetBytes(new TestDataSerializer<TestData<T>>(logger, false).TestDataToXmlString(this));

    /// <summary>
    /// Licence flags of unsigned data cannot be trusted, so they are reset.
    /// </summary>
    public void HandleUnsignedInformation()
    {
        if (DeviceInformation != null)
        {
            DeviceInformation.LicenseInformation = LicenseInformation.Null;
        }
    }
}
