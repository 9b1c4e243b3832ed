/*
 * Names a record by calling the function passed to the constructor; if that function is null,
 * GetName returns null.
 */
using System;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class;

/// <inheritdoc cref="INameProvider" />
public class NameProvider : INameProvider
{
    private readonly Func<ITestData, string> m_nameFunc;

    public NameProvider(Func<ITestData, string> nameFunc)
    {
        m_nameFunc = nameFunc;
    }

    public string GetName(ITestData testData) => m_nameFunc?.Invoke(testData);
}
