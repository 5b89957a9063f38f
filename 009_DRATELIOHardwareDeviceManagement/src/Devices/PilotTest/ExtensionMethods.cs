/*
 * Maps the device's enum values onto the shared test-data enums with one switch per type. Every
 * switch has a fallback, so a value that is not listed gives a fixed result instead of throwing.
 * DataConverter uses these maps for each measurement and threshold.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Hardware.Pilot.Common.Enums;

namespace DRATELIO.Hardware.DeviceManagement.Devices.PilotTest
{
    public static class ExtensionMethods
    {
        public static EarSide ToTestDataEarSide(this EarSideEnum earSide)
        {
            switch (earSide)
            {
                case EarSideEnum.Right:
                    return EarSide.Right;
                case EarSideEnum.Left:
                    return EarSide.Left;
                // A both-ears result cannot be given a single side, so it is marked as needing
                // confirmation.
                case EarSideEnum.Both:
                    return EarSide.ToBe_Confirmed;
                default:
                    return EarSide.Unknown;
            }
        }

        public static SubMeasurementTypesEnum ToTestDataSubMeasurementTypes(this MeasurementTypesEnum measurementType)
        {
            switch (measurementType)
            {
                case MeasurementTypesEnum.HL:
                    return SubMeasurementTypesEnum.HL;
                case MeasurementTypesEnum.MCL:
                    return SubMeasurementTypesEnum.MCL;
                case MeasurementTypesEnum.UCL:
                    return SubMeasurementTypesEnum.UCL;
                // Every other type, including speech, becomes None. Speech measurements are
                // already filtered out before this is called.
                default:
                    return SubMeasurementTypesEnum.None;
            }
        }

        public static DisplayTypeEnum ToTestDataDisplayType(this DisplayModeEnum displayModeEnum)
        {
            switch (displayModeEnum)
            {
                case DisplayModeEnum.Table:
                    return DisplayTypeEnum.Table;

                case DisplayModeEnum.Graph:
                    return DisplayTypeEnum.Graph;

                // Any mode other than Table or Graph, including an undefined value, is shown as a
                // chart.
                default:
                    return DisplayTypeEnum.Chart;
            }
        }

        public static PulseTypeEnum ToTestDataPresentationType(this PresentationTypeEnum presentationType)
        {
            switch (presentationType)
            {
                case PresentationTypeEnum.Continuous: return PulseTypeEnum.Continuous;
                case PresentationTypeEnum.Multi: return PulseTypeEnum.MultiBleep;
                case PresentationTypeEnum.Single: return PulseTypeEnum.OneBleep;
                // An unlisted presentation is treated the same as Continuous.
                default: return PulseTypeEnum.Continuous;
            }
        }

        public static ToneAudiometryStatus ToTestDataToneAudiometryStatus(this StatusEnum status)
        {
            switch (status)
            {
                case StatusEnum.NotHeard:
                    return ToneAudiometryStatus.NoResponse;

                case StatusEnum.Heard:
                    return ToneAudiometryStatus.Response;
            }

            // Any status other than Heard or NotHeard gives the enum's zero value.
            return default;
        }
    }
}
