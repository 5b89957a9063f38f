/*
 * Reads prerecorded data for a level, a signal and a transducer pair.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IPreRecordedCoupler
    {
        double[] ReadPreRecordedData(int level, SignalType signal, InputTransducer input, OutputTransducer output);
    }
}
