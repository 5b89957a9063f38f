namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Calibration Model descripes the calibration Model configuration
	/// </summary>
	public class CalibrationModel
	{
		/// <summary>
		/// CalibrationIsEnabled dediates if the calibration is enabled
		/// </summary>
		public bool CalibrationIsEnabled;
	}
}
