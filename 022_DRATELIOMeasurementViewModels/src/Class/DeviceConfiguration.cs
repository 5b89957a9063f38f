/*
 * Holds one device's display preferences for measurement views, copied from device properties when
 * constructed.
 */
namespace DRATELIO.MeasurementViewModels.Class
{
    using Common.TestData.Interface;
    using ViewModelsLib.Interface;

    public class DeviceConfiguration : IDeviceConfiguration
    {
        #region constructors  

        /// <summary>
        /// Reads the three values once, so later changes to deviceProperties do not show here.
        /// </summary>
        public DeviceConfiguration(IDeviceProperties deviceProperties)
        {
            ShowEarSidesInterchanged = deviceProperties.EarSideIsInterchanged;
            DisplayType = deviceProperties.DisplayType;
            SymbolSet = deviceProperties.AudiogramSymbolSet;
        }

        #endregion
        #region interface implementations

        public bool? ShowEarSidesInterchanged { get; }

        public Common.TestData.Enums.DisplayTypeEnum? DisplayType { get; }

        public Common.TestData.Enums.AudiogramSymbolSetEnum? SymbolSet { get; }

        /// <summary>
        /// Every instance returns null for the bone line style, whatever the device properties say.
        /// </summary>
        public Common.TestData.Enums.BCLineStyleEnum? BoneLineStyle => null;

        #endregion
    }
}
