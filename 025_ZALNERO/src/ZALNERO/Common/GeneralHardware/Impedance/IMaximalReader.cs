/*
 * Gives the maximum level for each frequency and signal type on a chosen output.
 * NewMaximalsAvailable passes the shoulder box status when new limits are available.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
    public enum OutputType
    { // You must not change these to guarantee backward compability
        Ipsi,         // IPSILATERAL PHONE
        ContraBox,    // CONTRALATERAL PHONE Shoulder Box
        ContraMainBoard, // CONTARALATERAL PHONE Mainboard
    }

    /// <summary>
    /// Undefined and PureToneAdjust use negative values, outside the range of the other members.
    /// </summary>
    public enum SignalType
    {
      Undefined = -1,
      PureTone = 0x00,
      NarrowBand = 0x01,
      LowPass = 0x02,
      HighPass = 0x04,
      BroadBand = 0x08,

      BroadBandLowPassHighPass = 0x10,
      Click = 0x14,

      PureToneAdjust = -2,

    }
    public delegate void NewMaximalsAvailableDelegate(ShoulderBoxStatus shoulderBoxStatus);

    public interface IMaximalReader
    {
        IEnumerable<IMaximalInfo> GetMaximal(OutputType outputType);

        event NewMaximalsAvailableDelegate NewMaximalsAvailable;
    }

    public interface IMaximalInfo
    {
        int Frequency { get; }
        SignalType SignalType { get; }
        int MaxLevel { get; }
    }
}
