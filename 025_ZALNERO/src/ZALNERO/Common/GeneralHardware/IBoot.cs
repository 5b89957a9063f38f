/*
 * Boot control for a DSP. Boot takes the measurement group to load, BootedModuleId exposes a
 * MeasurementGroup, and Reset pairs with the DspReset event while AttemptDspBooted carries the
 * group of a boot attempt. RegisterDspBooted adds callbacks filtered by group and ordered by
 * BootPriority.
 */
using System;
using ZALNERO.Common.GeneralHardware.Attributes;

namespace ZALNERO.Common.GeneralHardware
{
    public interface IBoot
    {
        void Reset();

        /// <summary>
        /// RemoteTimeout attaches a limit of 5000 to this remote call; ICalibrationManager uses
        /// 10000 and 20000 for Reload and Save.
        /// </summary>
        [RemoteTimeout(5000)]
        void Boot(MeasurementGroup measurementGroup);

        MeasurementGroup BootedModuleId { get; }

        event Action<MeasurementGroup> AttemptDspBooted;
        event Action DspReset;

        /// <summary>
        /// This function can be used to specify an action that needs to happen on the DSP, but after
        /// a specific boot. You may need to set something on the DSP after a boot, but before trying to use the DSP.
        /// If something needs to be set on a specific boot, you will have to handle the check for activegroup in the action delegate.
        /// </summary>
        /// <param name="activeGroup">If <see cref="MeasurementGroup.Undefined"/> the action will be called on every boot otherwise only
        ///     on certain group boots.</param>
        /// <param name="priority">In some cases, the initialization is not dependent of priority, in this case, just use the
        ///     <see cref="BootPriority.Normal"/> value.</param>
        /// <param name="action">This is the action to call when the priority number is boot is requested.</param>
        void RegisterDspBooted(MeasurementGroup activeGroup, BootPriority priority, Action action);

    }
}
