namespace DRATELIO.Common.TestData.Oae;

/// <summary>
/// Otoacoustic emission result.
/// </summary>
public class OtoacousticEmission
{
}
