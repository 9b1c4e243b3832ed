/*
 * Holds one tympanogram measurement for XML serialization: scalar results, an optional normative
 * box and sample arrays for the curve, susceptance and conductance.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;

namespace DRATELIO.Common.TestData.Impedance.Measurements;

public class Tympanogram
{
    public double ChannelVolume { get; set; }

    public double Compliance { get; set; }

    public EarSide EarSide { get; set; }

    public double Frequency { get; set; }

    public double Gradient { get; set; }

    public string? DratelioDBIDMessen { get; set; }

    public NormativeBox? NormativeBox { get; set; }

    public int NumberOfPoints { get; set; }

    public double Pressure { get; set; }

    public bool? ShowEarSidesInterchanged { get; set; }

    [XmlElement]
    public MeasurementStatus? Status { get; set; }

    public bool? ShowUncompensated { get; set; }

    public double[]? XAxisData { get; set; }

    public double[]? YAxisData { get; set; }

    public double[]? SusceptanceData { get; set; }

    public double[]? ConductanceData { get; set; }

    /// <summary>
    /// New instances start at 600; deserialization keeps that value when the element is absent.
    /// </summary>
    public int PumpSpeed { get; set; } = 600;
}
