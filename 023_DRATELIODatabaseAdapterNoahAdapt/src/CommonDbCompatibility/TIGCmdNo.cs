/*
 * Gives named constants to the command numbers exchanged with the host. They fall into groups
 * starting at 1, 17 and 33, with ic_Reserved set to 0xFF, which is 255.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.CommonDbCompatibility
{
    /// <summary>
    /// Duplication of Noah classes to modernize it a bit. 
    /// It may be preferable to put command constants into their own class.
    /// I was not too sure on naming conventions.
    /// </summary>
    public enum TIGCmdNo
    {
        /// <summary>
        /// The values are sparse, so an int cast to this enum may have no name; Enum.IsDefined
        /// tells named and unnamed values apart.
        /// </summary>
        oc_SetProtocolNo = 1,
        oc_ShowModule = 2,
        // These codes use a different format in Noah3
        ic_GetCSignalLevel = 17,
        ic_GetCSignalTypes = 18,
        ic_GetCSFreqRange = 19,
        ic_GetCSCCodes = 20,
        ic_GetCMeasTypes = 21,
        ic_GetCSignalName = 22,
        // All codes below can apply directly
        ic_SetSignalLevel = 33,
        ic_SetSignalType = 34,
        ic_SetFreqRange = 35,
        ic_SetCouplerCode = 36,
        ic_SetMeasurement = 37,
        ic_SetTargetCurve = 38,
        ic_ClrCurve = 39,
        ic_ShowSide = 40,
        ic_Calibration = 48,
        ic_StartMeas = 49,
        ic_StopMeas = 50,
        ic_StoreData = 51,
        ic_Reserved = 0xFF
    }
}
