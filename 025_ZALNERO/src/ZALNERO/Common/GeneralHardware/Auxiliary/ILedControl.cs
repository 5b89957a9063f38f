/*
 * Drives the device LEDs in three ways. Grouped LEDs are reached through an indexer over
 * GroupCount groups. Single diodes are set by index with a LedState. Colored diodes are set the
 * same way but take an extra int color. Intensity and FlashRate apply across the LEDs, and Clear
 * resets them.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.Collections.Generic;

    public interface ILedControl
    {
        int GroupCount { get; }

        ILedGroup this[int index] { get; }

        int SingleDiodeCount { get; }

        IEnumerable<int> SingleDiodeIndexes { get; }

        IEnumerable<int> ColoredDiodeIndexes { get; }

        void SetSingleDiode(int index, LedState value);

        /// <summary>
        /// The color is a plain int, and SupportedColors lists the values this control offers.
        /// </summary>
        void SetSingleColoredDiode(int index, LedState value, int color);

        /// <summary>ADA LED control (i.e. brightess control of LED's)</summary>
        short Intensity { get; set; }

        /// <summary>ADA LED control (i.e. blink sync frequency of LED's)</summary>
        short FlashRate { get; set; }

        void Clear();

        IEnumerable<int> SupportedColors { get; }
    }
}
