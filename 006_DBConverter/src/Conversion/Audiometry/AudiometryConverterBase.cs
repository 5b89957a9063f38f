/*
 * Shared base for audiometry converters. The constructor validates the input, reads the device
 * name and asks the subclass whether the device and the measurement type are supported. Only if
 * both are supported does it split the rows of the first table into left, right and binaural lists
 * for the subclass to convert later. Subclasses supply the two checks and
 * ConvertAudiometryMeasurements, and may override the split.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;
using DBResources = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The abstract converter base class for audiometry measurements.
    /// </summary>
    public abstract class AudiometryConverterBase
    {
        #region fields

        /// <summary>
        /// The head information of measurement.
        /// </summary>
        protected readonly DataRow HeadInfoOfMeasurement;

        /// <summary>
        /// The measurement rows of the left ear.
        /// </summary>
        protected readonly IList<DataRow> LeftMeasurementDataRows;
        /// <summary>
        /// The measurement rows of the right ear.
        /// </summary>
        protected readonly IList<DataRow> RightMeasurementDataRows;
        /// <summary>
        /// The measurement rows of the combined binaural data.
        /// </summary>
        protected readonly IList<DataRow> BinauralMeasurementDataRows;

        #endregion fields

        #region abstract methods

        /// <summary>
        /// Checks if the device type of the parsed head info of the measurement is supported for this converter. Shall be called inside the constructor.
        /// </summary>
        /// <returns>true if supported.</returns>
        protected abstract bool VerifyDeviceTypeSupported();

        /// <summary>
        /// Checks if the measurement type of the parsed head info of the measurement is supported for this converter. Shall be called inside the constructor.
        /// </summary>
        /// <returns>true if supported.</returns>
        protected abstract bool VerifyMeasurementTypeSupported();

        /// <summary>
        /// Converts the audiometry DB data into the DRATELIO exchange model.
        /// </summary>
        /// <returns>The converted audiometry measurements.</returns>
        public abstract IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements();

        #endregion abstract methods

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudiometryConverterBase"/> class.
        /// </summary>
        /// <param name="headInfoOfMeasurement">The head information of the measurement.</param>
        /// <param name="rawDataMeasurement">The raw data measurements.</param>
        protected AudiometryConverterBase(DataRow headInfoOfMeasurement, DataSet rawDataMeasurement)
        {
            // Only the first table of the data set is ever used, and it must contain at least one
            // row. The error is logged before the throw, so it is recorded even if the caller
            // catches the exception.
            if(headInfoOfMeasurement == null || rawDataMeasurement == null || rawDataMeasurement.Tables.Count == 0 || rawDataMeasurement.Tables[0].Rows.Count == 0)
            {
                MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, this, DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));

                throw new ArgumentException(DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            // Both assignments must come before the Verify calls below, because those virtual
            // overrides run before any subclass constructor body and read these values.
            HeadInfoOfMeasurement = headInfoOfMeasurement;
            DeviceName = headInfoOfMeasurement.GetDeviceName();
            // The && short-circuits, so the measurement type is checked only for an accepted
            // device. When either check fails, HasSupportedMeasurement stays false and all three
            // row lists stay null, so subclasses must test the flag before reading them.
            if (VerifyDeviceTypeSupported() && VerifyMeasurementTypeSupported())
            {
                HasSupportedMeasurement = true;

                (LeftMeasurementDataRows, RightMeasurementDataRows, BinauralMeasurementDataRows) = SplitSideDependentData(rawDataMeasurement.Tables[0].Rows.OfType<DataRow>());
            }
        }

        #endregion Constructors

        #region methods

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        protected string DeviceName { get; }

        /// <summary>
        /// Gets the a value indicating whether the measurement is supported by this converter.
        /// </summary>
        public bool HasSupportedMeasurement { get; }


        /// <summary>
        /// Splits the given measurement data rows in right, left side properties and binaural properties.
        /// </summary>
        /// <param name="dataMeasurements">The data measurements.</param>
        protected virtual (IList<DataRow> LeftMeasurementDataRows, IList<DataRow> RightMeasurementDataRows, IList<DataRow> BinauralMeasurementDataRows) SplitSideDependentData(IEnumerable<DataRow> dataMeasurements)
        {
            // New lists are created on each call, so an empty input gives three empty lists rather
            // than null.
            var leftMeasurementDataRows = new List<DataRow>();
            var rightMeasurementDataRows = new List<DataRow>();
            var binauralMeasurementDataRows = new List<DataRow>();

            foreach (var measurementDataRow in dataMeasurements)
            {
                // FlgRt and FlgBl must hold booleans, because the casts unbox them directly. Both
                // flags set means binaural, only FlgRt means right, and only FlgBl means left.
                // Rows with neither flag fall through every branch and are dropped.
                if ((bool)measurementDataRow.GetValue(ColumnName.FlgRt) &&
                    (bool)measurementDataRow.GetValue(ColumnName.FlgBl))
                {
                    binauralMeasurementDataRows.Add(measurementDataRow);
                }
                else if ((bool)measurementDataRow.GetValue(ColumnName.FlgRt))
                {
                    rightMeasurementDataRows.Add(measurementDataRow);
                }
                else if ((bool)measurementDataRow.GetValue(ColumnName.FlgBl))
                {
                    leftMeasurementDataRows.Add(measurementDataRow);
                }
            }

            return (leftMeasurementDataRows, rightMeasurementDataRows, binauralMeasurementDataRows);
        }

        #endregion methods
    }
}
