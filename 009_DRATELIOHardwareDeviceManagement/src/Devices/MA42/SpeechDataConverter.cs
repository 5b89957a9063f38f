/*
 * Adapts a device session's speech audiometry results to the shared speech converter contract. It
 * exposes the session's measurement points, lists SRT and WRS plus their aided forms, offers five
 * signal sources, and reads the level unit from the speech settings. GetTestData turns device
 * information into test data through a builder.
 */
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using Dratelio.Paris.InterfaceTypes;
using System.Collections.Generic;
namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
public class SpeechDataConverter : SpeechDataConverterBase
{
public SpeechDataConverter(Session session, Dratelio.Paris.ISettings settings, DeviceInformationModel deviceInformationModel) : base(session, settings, deviceInformationModel)
{
}
public override IEnumerable<SpeechAudiometryMeasurementPoint> AudiometryPoints
{
get
{
return m_deviceSession.SpeechAudiometryMeasurementPoints;
}
}
public override IEnumerable<SpeechTestType> DistinctSpeechTestTypes
{
get
{
// Test types are yielded in a fixed order, SRT then WRS.
yield return SpeechTestType.SRT;
yield return SpeechTestType.WRS;
}
}
public override IEnumerable<SpeechTestType> DistinctAidedSpeechTestTypes
{
get
{
yield return SpeechTestType.SrtAided;
yield return SpeechTestType.WrsAided;
}
}
public override IEnumerable<Signal> DistinctSignals
{
get
{
yield return Signal.Microphone;
yield return Signal.Auxiliary1;
yield return Signal.Auxiliary2;
yield return Signal.WaveFilePrimary;
yield return Signal.WaveFileSecondary;
}
}
public override LevelUnit LevelUnit
{
get
{
// The unit is converted from the current settings on every read.
return m_deviceSettings.Speech.LevelUnit.ToLevelUnit();
}
}
public ITestData GetTestData(DeviceInformation deviceInformation)
{
// If there is no builder, or the builder returns null, the result comes from
// TestDataFactory.GetNull() instead of null.
return GetTestDataBuilder(deviceInformation)?.GetTestData() ?? TestDataFactory.GetNull();
}
}
}
