/*
 * Switches automatic linearization, deletes either all linearization data or one input/output
 * pair's, and copies one pair's data to another pair.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface ILinearizationManager
    {
        bool AutomaticLinearization { get; set; }

        void DeleteLinearization();

        void DeleteLinearization(InputTransducer input, OutputTransducer output);

        void CopyLinearization(InputTransducer inputFrom, OutputTransducer outputFrom, InputTransducer inputTo, OutputTransducer outputTo);
    }
}
