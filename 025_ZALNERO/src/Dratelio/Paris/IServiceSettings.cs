/*
 * Read-only service settings: the calibration reminder flag and the dealer's name, two address
 * lines and contact information.
 */
namespace Dratelio.Paris
{
  public interface IServiceSettings
  {
    bool   ShowCalibrationReminder   { get; }
    string DealerName                { get; }
    string DealerAddress1            { get; }
    string DealerAddress2            { get; }
    string DealerContactInformation  { get; }
  }
}
