/*
 * Base for measurements that share one measurement logic. Start asks the logic for permission,
 * throws MeasurementRunningException naming the active measurement if refused, and otherwise sets
 * the running flag; Stop clears the flag before releasing the logic. The ID is the MeasurementType
 * cast to int, and no features are supported unless a subclass overrides GetFeatureSupported.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using MeasurementType = ZALNERO.Common.GeneralHardware.HardwareCalibration.MeasurementType;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public abstract class MeasurementBase : IMeasurement
    {
        protected bool running;
        protected readonly IMeasurementLogic measurementLogic;

        public abstract Type GetInterfaceType { get; }

        protected abstract MeasurementType MeasurementType { get; }

        protected MeasurementBase(IMeasurementLogic measurementLogic)
        {
            this.measurementLogic = measurementLogic;
        }

        public int MeasurementId { get { return (int)MeasurementType; } }

        public virtual bool GetFeatureSupported(string name)
        {
            return false;
        }

        public bool Running { get { return running; } }
        public virtual void Start()
        {
            if (!measurementLogic.RequestStart(this))
            {
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
            }
            running = true;
        }

        public virtual void Stop()
        {
            running = false;
            measurementLogic.StopMeasurement(this);
        }

        public event EndMeasurementDelegate EndMeasurement;

        /// <summary>
        /// One item per channel, made from the channel index.
        /// </summary>
        protected static T[] CreateMany<T>(int count, Func<int, T> create)
        {
            var items = new T[count];
            for (int i = 0; i < count; i++)
                items[i] = create(i);
            return items;
        }
    }
}
