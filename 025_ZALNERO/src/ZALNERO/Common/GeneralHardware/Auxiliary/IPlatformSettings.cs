/*
 * Switches platform features on or off and queries each one by its PlatformFeature value.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public enum PlatformFeature
    {
        /// <summary>
        /// Undefined is 0, so a default PlatformFeature names no feature.
        /// </summary>
        Undefined = 0,
        StopMeasurementsOnOutOfEar = 1,
        MonitorTouchSound = 2
    }

    public interface IPlatformSettings
    {
        void EnableFeature(PlatformFeature feature, bool enable);

        bool IsEnabled(PlatformFeature featureName);
    }
}
