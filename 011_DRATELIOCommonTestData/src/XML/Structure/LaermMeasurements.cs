/*
 * XML form of a noise record, written under the type name NoiseMeasurements, holding tone results,
 * pure tone averages and the noise data.
 */
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Laerm;

namespace DRATELIO.Common.TestData.XML.Structure;

[XmlType("NoiseMeasurements")]
public class LaermMeasurements : Measurements, ILaermMeasurements
{
    public Tone[] ToneAudiometryList { get; set; }

    public PureToneAverages PureToneAverages { get; set; }

    public LaermBase Laerm { get; set; }

    /// <summary>
    /// PureToneAverages on its own does not count as data.
    /// </summary>
    public bool HasData<T>() where T : IMeasurements => this is T && (ToneAudiometryList?.Any() == true || Laerm != null);
}
