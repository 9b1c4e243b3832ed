/*
 * Legacy generic wrapper over TestDataBuilder that fixes the measurement kind as T, so a new
 * record is started without naming the kind each time.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
  [Serializable]
  [Obsolete("Legacy support only. Use non-generic TestDataBuilder instead!")]
  public class TestDataBuilder<T> : TestDataBuilder where T : IMeasurements
  {
    ///<inheritdoc />
    public TestDataBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : this(new NameProvider(nameFunc), logger)
    {
    }

    ///<inheritdoc />
    public TestDataBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger)
    {
    }

    /// <summary>
    /// Reads through GetTestData, so it throws InvalidOperationException until CreateNewTestData
    /// has run.
    /// </summary>
    public ITestData TestData => this.GetTestData();

    public TestDataBuilder<T> CreateNewTestData(DateTimeOffset createDate = default)
    {
      // Initialize's result is discarded and this typed builder is returned, which keeps the chain
      // typed; an unsupported T throws here.
      this.Initialize<T>(createDate);
      return this;
    }
  }
}
