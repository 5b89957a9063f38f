namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	// Used for communicating between the controller class and measurement class
	public delegate void OnEndTestDelegate( ABRISTestResult result, int side );
}
