/// <summary>
/// An enumeration of existing devices for indication of the devicetype name.
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// An enumeration of existing devices for indication of the devicetype name.
    /// </summary>
    public enum DeviceEnum
    {
        /// <summary>
        ///  Undefined.
        /// </summary>
        None,

        /// <summary>
        /// MA25e.
        /// </summary>
        MA25e,

        /// <summary>
        /// MA27e.
        /// </summary>
        MA27e,

        /// <summary>
        /// MA28.
        /// </summary>
        MA28,

        /// <summary>
        /// MA33.
        /// </summary>
        MA33,

        /// <summary>
        /// MA42.
        /// </summary>
        MA42,

        /// <summary>
        /// PilotTest.
        /// </summary>
        PilotTest,

        /// <summary>
        /// DD65v2A.
        /// </summary>
        DD65v2A,

        /// <summary>
        /// DD65v2AB.
        /// </summary>
        DD65v2AB,

        /// <summary>
        /// touchTymp.
        /// </summary>
        touchTymp,

        /// <summary>
        /// easyTymp.
        /// </summary>
        easyTymp,

        /// <summary>
        /// EroScan.
        /// </summary>
        EroScan,

        /// <summary>
        /// MB11.
        /// </summary>
        MB11,

        /// <summary>
        /// Eris.
        /// </summary>
        Eris,

        /// <summary>
        /// TestDataGenerator.
        /// </summary>
        TestDataGenerator,

        // Names used by other parts.
        Tesla,
        NotSupported,
        Message,
        Any,
        Otoconnect,
        Otoconnect2,
        DRATELIO_MID_41,
        Piccolo,
        PiccoloMono,
        Amisys,
        AmisysPostaur,
        AmisysPostaurExt,
        Astera,
        Auritec,
        Hearos,
        Hearosscan,
        IXTADOR70,
        MA_1,
        MA_1F,
        ORBITER_922,
        Titan,
        Touch,
        TympStar,
        Zodiac,
        DiagnosticTabletHD11,
        DiagnosticTabletHD11Plus,
        HearZap,
        HearosScrinning,
        MA26,
        MA40,
        MA41,
        MA52,
        MA53,
        MAxMachineColl,
        P4000,
        VirtualDevice,

        // Other names of the members above.
        AVANT = PilotTest,
        TestDeviceRemote = PilotTest,
        ER36 = EroScan,
        Eros = EroScan,
        ASP = MA28,
        Ma28 = MA28,
        Paris = MA42,
        Ma52WirelessOae = MA42,
        Rome = touchTymp,
        TouchTymp = touchTymp,
        EasyTymp = easyTymp,
        Ma25 = MA25e,
        MA25 = MA25e,
        MA_25 = MA25e,
        Ma27 = MA27e,
        MA27 = MA27e,
        DD65v2Ab = DD65v2AB,
        ZODIAC = Zodiac,
        Undefined = None,
        Unknown = None
    };
}
