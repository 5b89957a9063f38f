/*
 * Read-only view of the device's general settings: default transducer and ear side, language, date
 * and time format, display brightness, level stepping and dial direction, talk defaults, printer
 * and printout options, symbol set, facility details, microphone and noise behaviour after
 * storing.
 */
using Dratelio.Common.Communication;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  public interface IBasicSettings
  {
    AppLibEnum<Transducer>    DefaultTransducer                 { get; }
    string                    Language                          { get; }
    AppLibEnum<EarSide>       Channel1DefaultEarSide            { get; }
    AppLibEnum<DateFormat>    DateFormat                        { get; }
    bool                      TimeFormatIs12h                   { get; }
    int                       DisplayBrightness                 { get; }
    bool                      DialUpIncreasesLevel              { get; }
    int                       LevelSteps                        { get; }
    AppLibEnum<StartScreen>   StartScreen                       { get; }
    int                       TalkForwardDefaultLevel           { get; }
    int                       TalkBackDefaultLevel              { get; }
    /// <summary>
    /// These two flags decide whether the last calibration and the serial number appear on the
    /// printout.
    /// </summary>
    bool                      ShowLastCalibrationOnPrintout     { get; }
    bool                      ShowSerialNumberOnPrintout        { get; }
    AppLibEnum<PrinterType>   PrinterType                       { get; }
    /// <summary>
    /// PaperFormat is the only property with a setter here, so it is the one basic setting callers
    /// can change through this interface.
    /// </summary>
    AppLibEnum<PaperFormat>   PaperFormat                       { get; set; }
    AppLibEnum<SymbolSet>     SymbolSet                         { get; }
    string                    FacilityName                      { get; }
    string                    FacilityAddress1                  { get; }
    string                    FacilityAddress2                  { get; }
    string                    FacilityContactInformation        { get; }
    string                    FacilityLogo                      { get; }
    AppLibEnum<Microphone>    Microphone                        { get; }
    bool                      TurnOffNoiseAfterStore            { get; }
  }
}
