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
        TestDataGenerator
    };
}
