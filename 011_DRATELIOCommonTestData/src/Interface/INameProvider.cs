namespace DRATELIO.Common.TestData.Interface;

/// <summary>
/// Gives the name of a record.
/// </summary>
public interface INameProvider
{
    string GetName(ITestData testData);
}
