/*
 * Presentation modes per channel; Reverse is 2 for channel 1 but 1 for channel 2.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWPresentationStateChannel1
    {
        Manual = 0,
        Reverse = 2
    }
    public enum HWPresentationStateChannel2
    {
        Manual = 0,
        Reverse = 1,
        Simultanious = 2,
        Alternate = 3,
    }
}
