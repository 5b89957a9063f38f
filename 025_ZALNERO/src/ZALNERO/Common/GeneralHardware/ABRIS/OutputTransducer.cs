/*
 * Output codes 0, 2, 16 and 32; each non-zero member is a single bit.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public enum OutputTransducer
    {
        Off,
        ProbeCh2 = 2,
        Headset1Left = 16,
        Headset1Right = 32
    };
}
