/*
 * Transducer codes: headsets take 1 to 3 and 14, probes 50 to 57 plus 100, and the two members
 * after IowaProbe are derived from it as 55 and 56.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	/// <summary>
	/// Types of transducers that can be used of the ABRIS module.
	/// </summary>
	public enum TransducerType
	{
		/// <summary>
		/// No member has value 0, so a default-initialised field holds no named transducer.
		/// </summary>
		Unknown = -1,

		//-------------------HEADSET1--------------
		TDH39 = 1,
		EARABR = 2,
        B71 = 3,

        BeraPhone = 14,
		
		//-------------------PROBE-----------------
		IowProbe = 50,
		EarCupSanibel = 51, // Shoulderbox

		// AcuSense Transducers
        CIR55 = 52,
        DD45 = 100,
        OwaProbe = 53,

        //-------------------Affiniti_PROBE-----------------
        IowaProbe = 54,

        // Affuniti_clock
        IP30ABR = TransducerType.IowaProbe + 1,
        EarCupSanibelIP30 = TransducerType.IowaProbe + 2,

        // Not used anymore.
        SnapProbe = 57,
    };
}
