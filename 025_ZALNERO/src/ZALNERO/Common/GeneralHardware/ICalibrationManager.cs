/*
 * Manages calibration data as XML. Import and Export move data in and out, filtered by
 * ImportExportOption flags, while Reload and Save read and persist the table and
 * SetCalibrationMode switches the mode. CalibrationLoadFailed is a callback returning a Stream
 * when loading fails, after which the client calls Reload, and ExternalDataSave lets listeners add
 * external settings to an export.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using System.Xml;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This interface is used to manager all calibration nodes.
    /// You can add new calibration nodes or access the current nodes
    /// to for example upload the calibration data.
    /// The calibration manager is not copied from CalibrationStorage to client, all members requires a call to the CalibrationStorage handler.
    /// </summary>
    public interface ICalibrationManager
    {
        /// <summary>
        /// On some modules, the calibration mode have different requirements. Though they can share values.
        /// This can also implies to transducers.
        /// </summary>
        void SetCalibrationMode(bool calibrationModeOn);

        void Import(XmlElement root, ImportExportOption options);

        XmlDocument Export(ImportExportOption values);

        /// <summary>
        /// Reload and Save carry the largest RemoteTimeout limits in these contracts, 10000 and
        /// 20000.
        /// </summary>
        [RemoteTimeout(10000)]
        void Reload();

        [RemoteTimeout(20000)]
        void Save();

        /// <summary>
        /// A flag set, so several parts can be reported at once, for example Probe | Cable.
        /// </summary>
        ErrorCodeSave ErrorCodeSave { get; set; }

        /// <summary>
        /// If the application is in local mode, there will be no calibration backup and error should be handled when this delegate is triggered.
        /// The client must call Reload if the calib table should be recreated.
        /// </summary>
        CalibrationLoadFailed CalibrationLoadFailed { get; set; }

        /// <summary>
        /// This event is triggered when export external data is requested.
        /// </summary>
        event ExternalDataSaveDelegate ExternalDataSave;
    }
}
