/*
 * Pairs an integer frequency with a double value, as in hearing protection tables.
 */
namespace DRATELIO.Common.TestData.Audiometry
{
  public class FrequencyValue
  {
    public int Frequency { get; set; }
    public double Value { get; set; }
  }
}
