/*
 * A variant of the attenuator test whose input and output attenuators carry their own
 * supported-transducer lists, and whose monitor and talk-back levels are nullable integers instead
 * of doubles.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using ZALNERO.Common.GeneralHardware.Audiometer;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration.AttenuatorTest
{
    public interface IAttenuatorTest2 : IMeasurement
    {
        IInputAttenuator2[] Inputs { [RemoteConstant] get; }

        IOutputAttenuator2[] Outputs { [RemoteConstant] get; }

        int? MonitorLevel { get; set; }
        int? TalkBackLevel { get; set; }

        IMonitorOutput MonitorOutput { [RemoteConstant] get; }

        IMonitorOutput AssistantMonitorOutput { [RemoteConstant] get; }
    }
}
