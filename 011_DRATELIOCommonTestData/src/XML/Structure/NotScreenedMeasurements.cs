using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure;

/// <summary>
/// Tells that a subject was not screened, and why.
/// </summary>
public class NotScreenedMeasurements : Measurements, INotScreenedMeasurements
{
    public ReasonNotScreened Reason { get; set; }

    public string? Comment { get; set; }

    public bool HasData<T>() where T : IMeasurements => this is T;
}
