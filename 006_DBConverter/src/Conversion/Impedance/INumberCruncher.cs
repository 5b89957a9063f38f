/*
 * The source of the digit string that the impedance converters read from front to back.
 */
namespace DBConverter.Conversion.Impedance
{
    public interface INumberCruncher
    {
        string GetCatenatedNumbers();
    }
}
