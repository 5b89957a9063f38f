/*
 * Start-sync settings callback; TransducerType binds to this namespace's enum, ahead of any
 * import.
 */
using System;
using ZALNERO.Common.GeneralHardware.ASSR;

namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public delegate void OnSyncStart( TransducerType tnsd, int ear, int stimType, int intensity1, int intensity2, int rejectionLevel, int resNoiseLimit, int time, Boolean showCurve, bool showEEGCurve );
}
