/*
 * Shared base for audiometry records. It holds the ear side, conduction, transducer, display and
 * symbol settings, and UpdateFrom lets a device configuration overwrite the ear-swap flag and the
 * symbol set.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Audiometry
{
  public abstract class AudiometryBase
  {
    private AudiogramSymbolSetEnum m_symbol;

    protected AudiometryBase()
    {
    }

    public ConductionTypes ConductionTypes { get; set; }
    public EarSide EarSide { get; set; }
    public SubMeasurementTypesEnum MeasurementType { get; set; }
    public InputTypesEnum SignalTypeMasking { get; set; }
    public TransducerType Transducer { get; set; }
    public AudiogramSymbolSetEnum SymbolSet
    {
      get => m_symbol;
      set
      {
        m_symbol = value;
        // Every set turns International and US into Standard, so the getter never returns either
        // of them; for example, assigning US reads back Standard.
        if (m_symbol == AudiogramSymbolSetEnum.International || m_symbol == AudiogramSymbolSetEnum.US)
        {
          m_symbol = AudiogramSymbolSetEnum.Standard;
        }
      }
    }

    public BCLineStyleEnum BoneLineStyle { get; set; }

    public DisplayTypeEnum DisplayType { get; set; }

    public string DratelioDBIDMessen { get; set; }
    public bool? ShowEarSidesInterchanged { get; set; }
    public ConditionEnum? Condition { get; set; }

    /// <summary>
    /// The symbol set goes through the property setter, so International or US from the
    /// configuration is stored as Standard, and null becomes Standard.
    /// </summary>
    public virtual void UpdateFrom(IDeviceConfiguration deviceConfiguration)
    {
      this.ShowEarSidesInterchanged = deviceConfiguration.ShowEarSidesInterchanged;
      this.SymbolSet = deviceConfiguration.SymbolSet.GetValueOrDefault(AudiogramSymbolSetEnum.Standard);
    }
  }
}
