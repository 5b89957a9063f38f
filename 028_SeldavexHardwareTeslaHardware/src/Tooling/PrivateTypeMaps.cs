/*
 * Lists the internal types for the container. ResetAll, the measurement logic, transducer setups,
 * standard values, microphone calibration and calibration conditions are single types. Channel and
 * SinglePatientResponse are multi types. TeslaHardware takes IMeasurementLogic from these maps
 * through PrivateResolve.
 */
using System.Collections.Generic;
using Seldavex.Hardware.TeslaHardware.Audiometer;
using Seldavex.Hardware.TeslaHardware.Calibration;
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware;

namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class PrivateTypeMaps : ITypeMaps
    {
        #region ITypeMaps

        public IEnumerable<TypeMap> GetSingleTypes()
        {
            yield return TypeMap.Create<ResetAll>();
            yield return TypeMap.Create<IMeasurementLogic, MeasurementLogic>();
            yield return TypeMap.Create<TeslaTransducerSetups>();
            yield return TypeMap.Create<StandardValuesHandler>();
            yield return TypeMap.Create<MicCalibrationHandler>();
            yield return TypeMap.Create<ICalibrationConditions, CalibrationConditionsHandler>();
        }

        public IEnumerable<TypeMap> GetMultiTypes()
        {
            yield return TypeMap.Create<Channel>();
            yield return TypeMap.Create<SinglePatientResponse>();
        }

        #endregion
    }
}
