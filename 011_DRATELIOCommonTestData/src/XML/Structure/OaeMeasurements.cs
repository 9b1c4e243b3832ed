/*
 * XML form of an OAE record, written under the type name OaeResults; HasData also needs OaeList to
 * hold at least one item.
 */
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Oae;

namespace DRATELIO.Common.TestData.XML.Structure;

[XmlType("OaeResults")]
public class OaeMeasurements : Measurements, IOaeMeasurements
{
    public OtoacousticEmission[] OaeList { get; set; }

    public bool HasData<T>() where T : IMeasurements => this is T && OaeList?.Any() == true;
}
