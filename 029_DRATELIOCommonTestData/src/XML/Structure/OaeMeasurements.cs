using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;

namespace DRATELIO.Common.TestData.XML.Structure
{
	/// <summary>
	/// Root ClassStructure for saving OAE-Anteil der Mess-Datenbank
	/// </summary>
	public class OaeMeasurements : Measurements, IOaeMeasurements
	{
		/// <summary>
		/// Die Seite des OhrenSelektors für das gesamte Messergebnis.
		/// </summary>
		public EarSide EarSide
		{
			get
			{
				if(HasDpOae || HasTeOae)
				{
					var firstEarSide = OtoacousticEmissionList[0].EarSide;
					if(!OtoacousticEmissionList.Any(dpOae => dpOae.EarSide != firstEarSide))
					{
						return firstEarSide;
					}

					return EarSide.Both;
				}

				return EarSide.Undefined;
			}
		}

		/// <summary>
		/// Gibt an, ob die Ohrenseiten vertauscht gezeigt werden
		/// </summary>
		[XmlIgnore]
		public bool? ShowsEarSidesInterchanged
		{
			get { return null; }
		}

		/// <summary>
		/// Gibt das Array aller OAEs an.
		/// DPs und TEs zusammen.
		/// </summary>
		public OtoacousticEmission[] OtoacousticEmissionList { get; set; }

		/// <summary>
		/// Gibt das Array aller OAEs an.
		/// DPs und TEs zusammen.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<OtoacousticEmission> OtoacousticEmissions
		{
			get { return OtoacousticEmissionList; }
		}

		/// <summary>
		/// Enthält den standard OAE Protokolltyp, wobei das Protokoll nachträglich geändert worden sein kann.
		/// Wird im OAE-Nachverarbeitungs-Modus gebraucht.
		/// </summary>
		[XmlIgnore]
		public OaeProtocolType ProtocolType
		{
			get
			{
				if(OtoacousticEmissionList?.GroupBy(m => m.ProtocolType).Count() == 1)
				{
					return OtoacousticEmissionList[0].ProtocolType;
				}

				return OaeProtocolType.Undefined;
			}
		}

		/// <summary>
		/// Gibt eine Bedingung im OAE-Nachverarbeitungs-Modus zurück,
		/// für das Vorhandensein mindestens eines Parameters,
		/// der vom Standard des Protokolltyps abweicht.
		/// </summary>
		[XmlIgnore]
		public bool HasModifiedProtocols
		{
			get { return OtoacousticEmissionList?.Any(m => m.IsProtocolModified) ?? false; }
		}

		/// <summary>
		/// Gibt eine Bedingung für den Fall ob eine DPOAE enthalten ist zurück.
		/// </summary>
		[XmlIgnore]
		public bool HasDpOae
		{
			get { return OtoacousticEmissionList?.Any(m => m.Type == OaeSimpleType.DP) ?? false; }
		}

		/// <summary>
		/// Gibt eine Bedingung für den Fall ob eine TEOAE enthalten ist zurück.
		/// </summary>
		[XmlIgnore]
		public bool HasTeOae
		{
			get { return OtoacousticEmissionList?.Any(m => m.Type == OaeSimpleType.TE) ?? false; }
		}

		/// <summary>
		/// Zeigt den Messstauts des Ergebnis an.
		/// </summary>
		[XmlIgnore]
		public MeasurementStatus? Status
		{
			get
			{
				if(HasDpOae || HasTeOae)
				{
					if(OtoacousticEmissionList.Any(p => p.Result == MeasurementStatus.Fail))
						return MeasurementStatus.Fail; 

					if(OtoacousticEmissionList.Any(p => p.Result == MeasurementStatus.Error))
						return MeasurementStatus.Error;

					if(OtoacousticEmissionList.Any(p => p.Result == MeasurementStatus.NoFitError))
						return MeasurementStatus.NoFitError;

					if(OtoacousticEmissionList.Any(p => p.Result == MeasurementStatus.Noisy))
						return MeasurementStatus.Noisy;

					if(OtoacousticEmissionList.All(p => p.Result == MeasurementStatus.Pass))
						return MeasurementStatus.Pass;

					return MeasurementStatus.Undefined;
				}

				return null;
			}
		}

		/// <summary>
		/// Gibt an ob das Object gültige Messdaten,
		/// für den angefragten IMeasurement Type hat.
		/// </summary>
		/// <typeparam name="T">IMeasurements</typeparam>
		public virtual bool HasData<T>()
			where T : IMeasurements
		{
			return this is T && (HasDpOae || HasTeOae);
		}

		/// <summary>
		/// Gibt an ob das Object gültige Messdaten,
		/// für den angefragten IMeasurement Type und EarSide hat.
		/// </summary>
		/// <typeparam name="T">IMeasurements</typeparam>
		/// <param name="earSide">EarSide</param>
		public virtual bool HasData<T>(EarSide earSide)
			where T : IMeasurements
		{
			if(EarSide.Both == earSide)
			{
				return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
			}

			// ReSharper disable once MergeConditionalExpression - Objekt kann anders sein
			return this is T && (OtoacousticEmissionList?.Length > 0) && OtoacousticEmissionList.Any(t => earSide == t.EarSide);
		}

		/// <summary>
		/// Führt die Messdaten zusammen für das Serialisieren bzw. Speichern
		/// </summary>
		/// <param name="measurements">Die ander Testdaten, die in dieses eingefügt werden sollen.</param>
		public void Merge(IMeasurements measurements)
		{
			if(!(measurements is IOaeMeasurements oaeMeasurements))
			{
				throw new NotImplementedException();
			}

			if(null != oaeMeasurements.OtoacousticEmissions)
			{
				OtoacousticEmissionList = (OtoacousticEmissionList ?? Array.Empty<OtoacousticEmission>()).Concat(oaeMeasurements.OtoacousticEmissions).ToArray();
			}
		}

		/// <summary>
		/// Gleicht Informationen zur Geräte-Konfiguration zwischen der oberen und der unteren Ebene ab.
		/// </summary>
		/// <param name="deviceConfiguration">Die neue Konfiguration des Gerätes.</param>
		/// <exception cref="NotImplementedException"></exception>
		public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
		{
			throw new NotImplementedException();
		}
	}
}
