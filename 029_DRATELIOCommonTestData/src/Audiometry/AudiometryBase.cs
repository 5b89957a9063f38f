/*
 * Abstract base for the audiometry records, holding the settings they share: measurement type,
 * condition, conduction, ear side, masking signal, transducer, symbol set, bone line style and
 * display type. Subclasses set their own defaults in their constructors, and UpdateFrom later
 * overwrites the ear-side swap flag and the symbol set from a device configuration.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Audiometry
{
  public abstract class AudiometryBase
  {
    /// <summary>Measurement type(Text of the buttons HL, SPL, SL)</summary>
    public SubMeasurementTypesEnum MeasurementType { get; set; }

    public ConditionEnum? Condition { get; set; }
    public ConductionTypes ConductionTypes { get; set; }

    /// <summary>Earside(left right both)</summary>
    public EarSide EarSide { get; set; }
    /// <summary>Masking input(Signal type)</summary>
    public InputTypesEnum SignalTypeMasking { get; set; }
    
    /// <summary>Output device</summary>
    public TransducerType Transducer { get; set; }

    public bool? ShowEarSidesInterchanged { get; set; }

    private AudiogramSymbolSetEnum m_symbol;
    /// <summary>
    /// The setter maps International and US to Standard, so the getter never returns those two
    /// values; any other value is stored as given.
    /// </summary>
    public  AudiogramSymbolSetEnum SymbolSet
    {
      get { return m_symbol; }
      set
      {
        m_symbol = value;

        if(m_symbol == AudiogramSymbolSetEnum.International || m_symbol == AudiogramSymbolSetEnum.US)
          m_symbol = AudiogramSymbolSetEnum.Standard;
      }
    }

    public BCLineStyleEnum BoneLineStyle { get; set; }

    public DisplayTypeEnum   DisplayType { get; set; }

    /// <summary>The Dratelio message identification</summary>
    public string DratelioDBIDMessen { get; set; }

    /// <summary>
    /// The symbol set goes through the SymbolSet setter, so a configured International or US value
    /// is stored as Standard, and a null value also becomes Standard.
    /// </summary>
    public virtual void UpdateFrom(IDeviceConfiguration deviceConfiguration)
    {
      ShowEarSidesInterchanged = deviceConfiguration.ShowEarSidesInterchanged;
      SymbolSet = deviceConfiguration.SymbolSet ?? AudiogramSymbolSetEnum.Standard;
    }
  }
}
