/*
 * Serializable named hearing protector with per-frequency damping values and their standard
 * deviations.
 */
using System;

namespace DRATELIO.Common.TestData.Audiometry
{
  [Serializable]
  public class HearingProtection
  {
    public string Name { get; set; }
    public FrequencyValue[] DampingValues { get; set; }
    public FrequencyValue[] StandardDeviationValues { get; set; }
  }
}
