namespace DRATELIO.LoggingLib
{
    /// <summary>
    /// Specifies an error code.
    /// </summary>
    public enum ErrorEnum
    {
        /// <summary>
        /// Undefined Error - no error code
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Unknow Error - none of below error code
        /// </summary>
        Unknown = 1,

        /// <summary>
        /// Lost a magnetic sensor connection during the test
        /// </summary>
        Im01 = 2,

        /// <summary>
        /// Recognized a magnetic sensor start a test at the opposite site
        /// </summary>
        Im02 = 3,

        /// <summary>
        /// It is not available the magnetic sensor hardware to do communicate with a PC
        /// </summary>
        Im03 = 4,

        /// <summary>
        /// This application can not treat a patient file such as below
        /// 1, the file name has another patient id
        /// 2, the folder contains both '_R&_L' data files
        /// 3, the patient entities in backup DB and local DB have now same ID attribute data
        /// 4, the local DB has more than one patient entity which is not deleted
        /// 5, if multiple sessions to be opened, the backup DB does not have the obliviated patient entity
        /// 6, wrong patient file name or directory path
        /// 7, defective index file
        /// 8, the length of index file is out of length
        /// 9, there is difference between index file contents and real patient file's
        /// 10, no or misc index files
        /// 11, either of  a data file is miss-matched its sibling meta file
        /// </summary>
        PR01 = 5,

        /// <summary>
        /// adjusting the storage Threshold space of local was difficult issue. A Threshold space will be cleaned, when
        /// the local storage free space is below the Threshold space. But it was uncommon situation, we found a little free space was 
        /// wasting it for storage. And it also means that the vacuuming would not be needed frequency because of lack of the storage space  
        /// But the local storage of small devices such as CS1 is unlike the above situation. So we need to calculate to more immediately 
        /// 
        /// Currently, the cleaning process of the storage space leaves only recent patients as long as to reach into a configurable minimum space.   
        /// </summary>
        FS01 = 6,

        /// <summary>
        /// It is difficult to run OAEMate or ChirpMate has a protective job at backup folder in multi-windows environment
        /// The issue is parallel operation at the same contents.
        /// </summary>
        FS02 = 7,

        /// <summary>
        /// It is not able to copy back up to local, because of severe file logical issues in store state or access rights.
        /// </summary>
        FS03 = 8,

        /// <summary>
        /// OAEMate/ChirpMate may has unexpected error occurs system lock. The error shows termination by wait time out of other system.
        /// It is not a critical of OAEMate/ChirpMate, it just can not check duplicated log files.
        /// </summary>
        SY01 = 9
    }

    /// <summary>
    /// Specifies <see cref="LogEventArgs"/> log level.
    /// </summary>
    public enum LevelEnum
    {
        /// <summary>
        /// No log message level.
        /// </summary>
        None,

        /// <summary>
        /// Debugging message level.
        /// </summary>
        Debug,

        /// <summary>
        /// Error message level.
        /// </summary>
        Error,

        /// <summary>
        /// Fatal message level.
        /// </summary>
        Fatal,

        /// <summary>
        /// Informatonal message level.
        /// </summary>
        Info,

        /// <summary>
        /// Warning message level.
        /// </summary>
        Warn
    };

    /// <summary>
    /// <see cref="LogEventArgs"/> the threshold level.
    /// </summary>
    public enum ThresholdLevelEnum
    {
        /// <summary>
        /// Error, Warn, Info, Debug, Log all messages.
        /// </summary>
        Heavy,

        /// <summary>
        /// Error, Warn, Info
        /// </summary>
        Medium,

        /// <summary>
        /// Error, Warn
        /// </summary>
        Normal
    };
}
