using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Abstraction of device specific configuration settings. Normally this are not
    /// immutable parts of the device. They can be changed by the user.
    /// </summary>
    public interface IDeviceConfiguration
    {
        /// <summary>
        /// On some devices left and right ear sides are interchanged by a user setting.
        /// </summary>
        bool? ShowEarSidesInterchanged { get; }

        /// <summary>
        /// Display for showing audiogram.
        /// </summary>
        DisplayTypeEnum? DisplayType { get; }

        /// <summary>
        /// Symbol set used (for audiogram) 
        /// </summary>
        AudiogramSymbolSetEnum? SymbolSet { get; }

        /// <summary>
        /// Line style for bone conduction display.
        /// </summary>
        BCLineStyleEnum? BoneLineStyle { get; }
    }
}
