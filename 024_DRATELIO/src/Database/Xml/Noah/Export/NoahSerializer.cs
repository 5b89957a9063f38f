/*
 * Turns one patient and one session into a UTF-8 encoded NOAH patient export document. A single
 * Patient is built, then the session's tests are walked lazily. Each test's stored bytes are
 * decoded, its impedance and audiometry data are converted into NOAH measurement objects, and each
 * object becomes one Action. The two converters are created once per serializer and are shared by
 * every test it processes.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.SybeNo.Interface;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.NoahSerialization.Converter;
using DRATELIO.SybeNo.Class;
using DRATELIO.Common.Logging.Enums;

namespace DRATELIO.Database.Xml.Noah.Export
{
    public class NoahSerializer
    {
        /// <summary>
        /// Both converters are created once in the constructor and reused for every test this
        /// serializer handles.
        /// </summary>
        public DratelioToNoahConverter<AcousticImpedanceCompleteMeasurement> m_ImpedanceConverter;
        public DratelioToNoahConverter<HIMSAAudiometricStandard> m_audiometryConverter;

        public NoahSerializer()
        {
            m_ImpedanceConverter = new DratelioToNoahConverter<AcousticImpedanceCompleteMeasurement>();
            m_audiometryConverter = new DratelioToNoahConverter<HIMSAAudiometricStandard>();
        }

        /// <summary>
        /// Returns the export document as UTF-8 bytes, ready to be written to a file.
        /// </summary>
        public byte[] GetData(IPatient patient,ISession session)
        {
            return Encoding.UTF8.GetBytes(GetPatientXmlString(patient, session));
        }

        /// <summary>
        /// A missing first or last name becomes an empty string. A default birth date leaves
        /// DateofBirth null, so XmlSerializer omits that element. Any other birth date is written
        /// as yyyy-MM-dd with the time of day dropped.
        /// </summary>
        private string GetPatientXmlString(IPatient patient, ISession session)
        {
            ExportPatients root = new ExportPatients();
            Patient p = new Patient
            {
                FirstName = patient.FirstName ?? string.Empty,
                LastName = patient.LastName ?? string.Empty,
                DateofBirth = patient.BirthDate != default(DateTime) ? patient.BirthDate.ToString("yyyy-MM-dd") : null,
                NOAHPatientGUID = patient.UniqueId,
                NOAHPatientNumber = patient.PatientNo,
                NOAHPatientId = patient.Id
            };

            // AddRange enumerates the lazy action sequence here, so test decoding, conversion and
            // any NotSupportedException all happen at this point.
            p.Actions.Action.AddRange(GetNoahActions(session));

            root.Patients.Add(p);

            return root.ToXmlString();
        }

        /// <summary>
        /// Yields actions in test order, and within each test in the order GetMeasurementsObjects
        /// produces them.
        /// </summary>
        private IEnumerable<Action> GetNoahActions(ISession session)
        {
            foreach (var test in session.Tests)
            {
                foreach (var (dataType, measurementsObject) in GetMeasurementsObjects(test))
                {
                    yield return CreateAction(session, test, dataType, measurementsObject);
                }
            }
        }

        private Action CreateAction(ISession session, ITest currentTest, DataType dataType, object measurementsObject)
        {
            // Truncates the time to whole seconds, because the int cast drops the fraction; for
            // example, 14:05:09.870 becomes 14:05:09.
            var tempActionCreatedDate = session.CreateDate.Date + TimeSpan.FromSeconds((int)session.CreateDate.TimeOfDay.TotalSeconds); ;
            var tempLastModifiedDate = session.UpdateDate.Date + TimeSpan.FromSeconds((int)session.UpdateDate.TimeOfDay.TotalSeconds);
            // An unset UpdateDate (DateTime's default) falls back to the truncated creation time,
            // so LastModifiedDate is not left at the default while CreateDate is set.
            var action = new Action
            {
                ActionDate = tempActionCreatedDate,
                LastModifiedDate = session.UpdateDate == default ? tempActionCreatedDate : tempLastModifiedDate,
                TypeOfData = dataType.ToTypeOfData(),
                Description = currentTest.Name,
            };

            // Both ears fill the same impedance property, so the measurement slot itself does not
            // record which ear it belongs to. Each as-cast gives null if the object's type does
            // not match its case.
            switch (dataType)
            {
                case DataType.dtc_Impedance_L:
                case DataType.dtc_Impedance_R:
                    action.PublicData.AcousticImpedanceCompleteMeasurement = measurementsObject as AcousticImpedanceCompleteMeasurement;
                    break;

                case DataType.dtc_Audiogram:
                    action.PublicData.HIMSAAudiometricStandard = measurementsObject as HIMSAAudiometricStandard;
                    break;

                // The exception escapes the lazy enumeration and aborts building the whole export.
                default:
                    throw new NotSupportedException($"Noah data type '{dataType.ToString()}' is not supported.");
            }

            return action;
        }

        /// <summary>
        /// One test yields at most three items: right impedance, then left impedance, then an
        /// audiogram.
        /// </summary>
        private IEnumerable<(DataType dataType, object measurementsObject)> GetMeasurementsObjects(ITest test)
        {
            // A null test passes null to the factory through the ?. operator. A null result, or
            // data without any measurements, yields nothing.
            var testData = DRATELIO.Common.TestData.Class.TestDataFactory.GetFromBytes(test?.Data, MessageLogger.Instance);
            if (testData == null || !testData.HasData<DRATELIO.Common.TestData.Interface.IMeasurements>())
            {
                yield break;
            }

            // When both ears hold impedance data, the data is split so each ear is converted on
            // its own. Otherwise the whole data set is converted once and tagged with the ear that
            // has data.
            if (testData.HasData<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>(DRATELIO.Common.TestData.Enums.EarSide.Both))
            {
                var (rightEarData, leftEarData) = testData.SplitRightLeft();

                yield return (DataType.dtc_Impedance_R, m_ImpedanceConverter.Convert(rightEarData.Get<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>()));
                yield return (DataType.dtc_Impedance_L, m_ImpedanceConverter.Convert(leftEarData.Get<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>()));
            }
            else if (testData.HasData<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>(DRATELIO.Common.TestData.Enums.EarSide.Right))
            {
                yield return (DataType.dtc_Impedance_R, m_ImpedanceConverter.Convert(testData.Get<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>()));
            }
            else if (testData.HasData<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>(DRATELIO.Common.TestData.Enums.EarSide.Left))
            {
                yield return (DataType.dtc_Impedance_L, m_ImpedanceConverter.Convert(testData.Get<DRATELIO.Common.TestData.Interface.IImpedanceMeasurements>()));
            }

            // Audiometry is checked independently of impedance, so one test can produce both kinds
            // of action.
            if (testData.HasData<DRATELIO.Common.TestData.Interface.IAudiometryMeasurements>())
            {
                yield return (DataType.dtc_Audiogram, m_audiometryConverter.Convert(testData.Get<DRATELIO.Common.TestData.Interface.IAudiometryMeasurements>()));
            }
        }
    }
}
