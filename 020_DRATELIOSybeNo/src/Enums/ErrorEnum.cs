/*
 * Error codes, numbered implicitly from Undefined = 0 upward.
 */
using System;

namespace DRATELIO.SybeNo.Enums
{
    public enum ErrorEnum
    {
        Undefined,
        Unknown,
        /// <summary>
        /// Obsolete members keep their slots; removing them would renumber all later members, e.g.
        /// FileNotFound from 10 to 8.
        /// </summary>
        [Obsolete]
        Im01,
        [Obsolete]
        Im02,
        Im03,
        PR01,
        FS01,
        FS02,
        FS03,
        SY01,
        FileNotFound,
        WrongDataFormat,
        /// <summary>
        /// An alias of 11, so ConnectDevice becomes 12.
        /// </summary>
        DataFormatError = WrongDataFormat,
        ConnectDevice,
        Error,
        Failure,
        ApplicationFatal,
        NoQuestionSaveDataAndShutdown,
        NotEnoughMemory,
        PDFCreationOutOfMemoryError,
        SessionSaveFailed,
    }
}
