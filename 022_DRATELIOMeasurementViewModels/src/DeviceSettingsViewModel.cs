/*
 * Resolves display settings for a measurement view from up to three sources in order: the
 * measurement's own test data, the device properties, then the global GeneralSettings. Apart from
 * the copy constructor, each constructor fills at most one model, so each ?? chain falls through
 * to the next source. CreateFromTestData returns the audiometry subclass when the test data holds
 * audiometry measurements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.MeasurementViewModels
{
    public class DeviceSettingsViewModel
    {
        /// <summary>
        /// Either model may be null, and the parameterless constructor leaves both null, so the
        /// properties below end in a fallback.
        /// </summary>
        [NotNull] protected ITestData? MeasurementModel { get;}
        [NotNull] protected IDeviceProperties? PropertiesModel { get; }

        #region Ear Side
        /// <summary>
        /// Order of sources: the flag recorded with the measurement, then the device property, then
        /// the global setting.
        /// </summary>
        public bool ShowEarSidesInterchanged =>
            MeasurementModel?.Get<IMeasurements>()?.ShowsEarSidesInterchanged ?? PropertiesModel?.EarSideIsInterchanged ?? SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
        #endregion Ear Side

        /// <summary>
        /// Only the first tympanogram is consulted. There is no global fallback, so the result is
        /// null when neither the measurement nor the properties supply a value.
        /// </summary>
        public bool? TympanometryIsUncompensated =>
            MeasurementModel?.Get<IImpedanceMeasurements>()?.Tympanograms.FirstOrDefault()?.ShowUncompensated ?? PropertiesModel?.TympanometryIsUncompensated;

        public ViewModeEnum ViewMode => MeasurementModel?.ViewMode() ?? PropertiesModel?.ViewMode() ?? SettingsManager.Get<GeneralSettings>().ViewMode;

        /// <summary>
        /// The final fallback is derived from the global view mode rather than from a stored
        /// display type.
        /// </summary>
        public DisplayTypeEnum DisplayType => MeasurementModel?.DisplayType() ?? PropertiesModel?.DisplayType ?? FallbackDisplayType;

        private DisplayTypeEnum FallbackDisplayType
        {
            get
            {
                // Example: global mode B gives TableAndGraphSmaller, and any mode not listed gives
                // Complete.
                switch (SettingsManager.Get<GeneralSettings>().ViewMode)
                {
                    case ViewModeEnum.A:
                        return DisplayTypeEnum.Audiogram;

                    case ViewModeEnum.B:
                        return DisplayTypeEnum.TableAndGraphSmaller;
                    case ViewModeEnum.C:
                        return DisplayTypeEnum.TableAndGraphLarger;

                    default:
                        return DisplayTypeEnum.Complete;
                }
            }
        }
        /// <summary>
        /// Virtual so subclasses can yield more pairs. The base yields only the ear-side flag, as
        /// "True" or "False".
        /// </summary>
        public virtual IEnumerable<Tuple<string?, string?>> TrackedProperties
        {
            get
            {
                yield return new Tuple<string?, string?>("ShowEarSidesInterchanged", ShowEarSidesInterchanged.ToString());
            }
        }
        /// <summary>
        /// Leaves both models null, so ShowEarSidesInterchanged, ViewMode and DisplayType come from
        /// global settings and TympanometryIsUncompensated is null.
        /// </summary>
        internal DeviceSettingsViewModel()
        { }

        public DeviceSettingsViewModel(ITestData testData)
        {
            MeasurementModel = testData;
        }
        public DeviceSettingsViewModel(IDeviceProperties deviceProperties)
        {
            PropertiesModel = deviceProperties;
        }

        /// <summary>
        /// Copies both model references. A null argument yields an instance with both models null.
        /// </summary>
        public DeviceSettingsViewModel(DeviceSettingsViewModel deviceSettingsViewModel)
        {
            MeasurementModel = deviceSettingsViewModel?.MeasurementModel;
            PropertiesModel = deviceSettingsViewModel?.PropertiesModel;
        }

        /// <summary>
        /// The audiometry subclass wraps a plain instance built from the same test data.
        /// </summary>
        public static DeviceSettingsViewModel CreateFromTestData(ITestData testData) =>
            testData.HasData<IAudiometryMeasurements>() ? 
                new AudiometryDeviceSettingsViewModel(new DeviceSettingsViewModel(testData)) : 
                new DeviceSettingsViewModel(testData);
    }
}
