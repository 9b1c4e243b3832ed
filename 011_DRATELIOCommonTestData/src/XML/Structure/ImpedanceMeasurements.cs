/*
 * XML form of an impedance record, written under the type name EtfMeasurements, with one array for
 * each impedance test.
 */
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure;

[XmlType("EtfMeasurements")]
public class ImpedanceMeasurements : Measurements, IImpedanceMeasurements
{
    public ETF1[] ETF1List { get; set; }

    public ETF2[] ETF2List { get; set; }

    public ReflexDecay[] ReflexDecayList { get; set; }

    public Reflex[] ReflexList { get; set; }

    public Tympanogram[] TympanogramList { get; set; }

    /// <summary>
    /// One non-empty list is enough: a record with a single tympanogram has data, while all-null or
    /// all-empty arrays give false.
    /// </summary>
    public bool HasData<T>() where T : IMeasurements => this is T && (ETF1List?.Any() == true || ETF2List?.Any() == true || ReflexDecayList?.Any() == true || ReflexList?.Any() == true || TympanogramList?.Any() == true);
}
