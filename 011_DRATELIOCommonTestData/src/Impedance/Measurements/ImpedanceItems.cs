namespace DRATELIO.Common.TestData.Impedance.Measurements;

/// <summary>
/// Eustachian tube function test, first kind.
/// </summary>
public class ETF1
{
}

/// <summary>
/// Eustachian tube function test, second kind.
/// </summary>
public class ETF2
{
}

/// <summary>
/// Acoustic reflex result.
/// </summary>
public class Reflex
{
}
