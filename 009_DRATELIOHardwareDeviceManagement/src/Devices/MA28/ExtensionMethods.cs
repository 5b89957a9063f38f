/*
 * Maps the audiometer's settings values onto the test-data enums, and the application's device
 * patients onto the patients the audiometer stores.
 */
using System.Collections.Generic;
using System.Linq;
using Dratelio.Platform.Mars.Class;
using Dratelio.Platform.Mars.Enum;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA28
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Every symbol set without its own case, including any that the device adds later, falls
        /// back to Standard.
        /// </summary>
        internal static AudiogramSymbolSetEnum ToAudiogramSymbolSet(this SymbolSet symbolSet)
        {
            switch (symbolSet)
            {
                case SymbolSet.Japan:
                    return AudiogramSymbolSetEnum.Japan;
                case SymbolSet.UK:
                    return AudiogramSymbolSetEnum.UK;
                case SymbolSet.Australia:
                    return AudiogramSymbolSetEnum.Australia;
                case SymbolSet.HongKong:
                    return AudiogramSymbolSetEnum.HongKong;
                default:
                    return AudiogramSymbolSetEnum.Standard;
            }
        }

        /// <summary>
        /// Every display mode other than Table becomes Graph.
        /// </summary>
        internal static DisplayTypeEnum ToDisplayType(this DisplayMode displayMode) =>
            displayMode == DisplayMode.Table ? DisplayTypeEnum.Table : DisplayTypeEnum.Graph;

        /// <summary>
        /// ToList builds the list straight away, so the result does not change when the source
        /// collection changes later; Id stays null for patients that were created without one.
        /// </summary>
        internal static IEnumerable<Patient> ToMarsPatients(this IEnumerable<IDevicePatient> devicePatients) =>
            devicePatients.Select(p => new Patient
            {
                Id = p.Id,
                FirstName = p.FirstName,
                LastName = p.LastName,
                BirthDate = p.BirthDate,
                UniqueId = p.UniqueId,
            }).ToList();
    }
}
