/*
 * Measurement outcomes numbered in declaration order from Undefined at 0, which is therefore the
 * default.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum MeasurementStatus
    {
        Undefined,

        Pass,

        Fail,

        NotUsed,

        Noisy,

        NoFitError,

        Error,

        Incomplete,

        // Names used by other parts.
        FitError,
        /// <summary>
        /// FitError takes 8 after Incomplete, so NoSeal is 9 and later names count up by one.
        /// </summary>
        NoSeal,
        Canceled,
        DaPaInconclusive,
        TpInconclusive,
        Found,
        Invalid,
        Masking,
        NoErrors,
        NoResponse,
        TinnitusDetectedDuringAbortionByPatient,
        NoTinnitusDetectedDuringAbortionByPatient,
        Normal,
        NotDone,
        Present,
        Successful,
        Unsuccessful,
        UnsuccessfulEarExudate,
        Used,
        UsedNoMeasurementAvailable,

        // Other names of the members above.
        Ok = Pass,
        PASS = Pass,
        /// <summary>
        /// Refer and REFER equal Fail, so a comparison cannot tell them apart.
        /// </summary>
        Refer = Fail,
        REFER = Fail,
        /// <summary>
        /// None and NotDetermined equal Undefined, the zero default.
        /// </summary>
        None = Undefined,
        NotDetermined = Undefined,
        Unused = NotUsed
    }
}
