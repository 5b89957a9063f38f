/*
 * Dispatches one session header row to a converter chosen by its type column: impedance, tone
 * audiometry or speech audiometry. Any other type yields nothing and sets IsNotSupportedSession.
 * Each path reads the session's raw rows from the shared DratelioDb by the IdMessen key and also
 * updates IsNotSupportedSession. The impedance and speech paths set the flag as soon as
 * ConvertSession is called. The tone path is an iterator, so it updates the flag only while the
 * caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Conversion.Audiometry;
using DBConverter.Conversion.Impedance;
using DBConverter.Enums;
using DBHandlers;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DratelioDatabase;
using DratelioDatabase.Enums;
using ColumnName = DratelioDatabase.Enums.ColumnName;
using ConductionTypes = DRATELIO.Common.TestData.Enums.ConductionTypes;
using Resource = DBConverter.Properties.Resources;

namespace DBConverter.Conversion
{
	public class TestConverter
	{
		private readonly DratelioDb m_dratelioDb;
		public TestConverter(DratelioDb dratelioDb)
		{
			if (null == dratelioDb)
			{
				MessageLogger.Log(LogLevel.Error, this, Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
				return;
			}
			m_dratelioDb = dratelioDb;
		}

		/// <summary>
		/// Written by each conversion path. After a tone session, read it only once the returned
		/// sequence has been fully enumerated, because that path changes it lazily.
		/// </summary>
		public bool IsNotSupportedSession
		{
			get; 
			set;
		}

		#region Convert Methods for the different test types

		/// <summary>
		/// The type column is compared as text with the enum member names I, T and S. A null row is
		/// logged and gives an empty sequence without touching the flag.
		/// </summary>
		public IEnumerable<IMeasurements> ConvertSession(DataRow headInfoOfMeasurement)
		{
			if (null == headInfoOfMeasurement)
			{
				MessageLogger.Log(LogLevel.Error, this, Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
				return Enumerable.Empty<IMeasurements>();
			}

			string measurementTypeOfSession = headInfoOfMeasurement.GetValue(ColumnName.Typ).ToString();

			if (MeasurementType.I.ToString() == measurementTypeOfSession)
			{
				return ConvertImpedanceMeasurements(headInfoOfMeasurement);
			}
			else if (MeasurementType.T.ToString() == measurementTypeOfSession)
			{
				return ConvertAudiometryMeasurements(headInfoOfMeasurement);
			}
			else if (MeasurementType.S.ToString() == measurementTypeOfSession)

			{
				return ConvertSpeechAudiometryMeasurements(headInfoOfMeasurement);
			}

			IsNotSupportedSession = true;
			MessageLogger.Log(LogLevel.Error, GetType(), "Found a not supported measurement type in a session.");
			return Enumerable.Empty<IMeasurements>();
		}

		/// <summary>
		/// Nothing is read from the database until the caller starts enumerating. Each converter's
		/// support status is folded into the flag before its measurements are yielded, so the flag
		/// is final only after the last converter has run.
		/// </summary>
		private IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements(DataRow headInfoOfMeasurement)
		{
			var idMeasure = headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();
			var whereClause = DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasure, true);
			var rawDataToneMeasurement = m_dratelioDb.GetRawData(DbfName.Ton, whereClause);

			IsNotSupportedSession = true;
			foreach (var converter in GetAudiometryConverters(headInfoOfMeasurement, rawDataToneMeasurement))
			{
				IsNotSupportedSession &= !converter.HasSupportedMeasurement;
				foreach (var tone in converter.ConvertAudiometryMeasurements())
				{
					yield return tone;
				}
			}
		}

		/// <summary>
		/// The Wandler column is split on single spaces into tokens. If any token maps to a
		/// conduction type, exactly one tone converter is yielded, however many such tokens there
		/// are. The SISI, DEC and ABLB tokens then each add one converter, always in that fixed
		/// order. For example, two conduction tokens plus "DEC" yield a tone converter followed by
		/// a tone decay converter.
		/// </summary>
		private IEnumerable<AudiometryConverterBase> GetAudiometryConverters(DataRow headInfoOfMeasurement, DataSet rawDataToneMeasurement)
		{
			IList<string> testingTypes = headInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Split(' ').ToList(); 
			if (testingTypes.Any(s => ConductionTypes.None != s.ToConductionType()))
			{
				yield return new ToneAudiometryConverter(headInfoOfMeasurement, rawDataToneMeasurement);
			}

			if (testingTypes.Contains(OverthresholdType.SISI.ToString()))
			{
				yield return new SisiConverter(headInfoOfMeasurement, rawDataToneMeasurement);
			}

			if (testingTypes.Contains(OverthresholdType.DEC.ToString()))
			{
				yield return new ToneDecayConverter(headInfoOfMeasurement, rawDataToneMeasurement);
			}

			if (testingTypes.Contains(OverthresholdType.ABLB.ToString()))
			{
				yield return new AblbConverter(headInfoOfMeasurement, rawDataToneMeasurement);
			}

		}

		/// <summary>
		/// Help-Methode for ConvertImpedanceMeasurements
		/// </summary>
		private IEnumerable<IImpedanceMeasurements> ConvertImpedanceMeasurements(DataRow headInfoOfMeasurement)
		{
			// The device display name for this session is looked up in the database and handed to
			// the converter.
			var impedanceConverter = new ImpedanceConverter(m_dratelioDb, headInfoOfMeasurement, m_dratelioDb.GetDeviceInformationFromDratelioDb(headInfoOfMeasurement).DisplayName);
			// Copied straight after construction, so the flag is set before any measurement is
			// enumerated.
			IsNotSupportedSession = impedanceConverter.IsNotSupportedSession;
			return impedanceConverter.ConvertImpedanceMeasurements();
		}

		/// <summary>
		/// Help-Methode for ConvertSpeechAudiometryMeasurements
		/// </summary>
		private IEnumerable<IAudiometryMeasurements> ConvertSpeechAudiometryMeasurements(DataRow headInfoOfMeasurement)
		{
			var id = headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();
			var whereClause = DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), id, true);
			var rawDataSprache = m_dratelioDb.GetRawData(DbfName.Sprache, whereClause);
			var rawDataSpr2 = m_dratelioDb.TryGetRawData(DbfName.Spr2, whereClause);

			var converter = new SpeechAudiometryConverter(headInfoOfMeasurement, rawDataSprache, rawDataSpr2);
			// Set before the measurements are returned, so the caller can check it without
			// enumerating first.
			IsNotSupportedSession = !converter.HasSupportedMeasurement;
			return converter.ConvertAudiometryMeasurements();
		}

		#endregion
	}
}
