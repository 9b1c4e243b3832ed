using System;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.XML.Structure;

/// <summary>
/// Base of the measurement classes. A record's XML writes its measurements as
/// &lt;Measurements xsi:type="..."&gt;; TestDataFactory.GetFromBytes tells the kind of record by that type name.
/// </summary>
[XmlInclude(typeof(AudiometryMeasurements))]
[XmlInclude(typeof(ImpedanceMeasurements))]
[XmlInclude(typeof(LaermMeasurements))]
[XmlInclude(typeof(OaeMeasurements))]
[XmlInclude(typeof(AbrMeasurements))]
[XmlInclude(typeof(NotScreenedMeasurements))]
public abstract class Measurements
{
    public DateTimeOffset CreateDate { get; set; }
}
