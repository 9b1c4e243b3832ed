namespace DRATELIO.Common.TestData.Laerm;

/// <summary>
/// Noise (Laerm) measurement data.
/// </summary>
public class LaermBase
{
}
