/*
 * Produces name/value pairs that describe settings. GetChanges compares a new settings object with
 * an old one and yields one pair per difference it detects. GetTrackedProperties summarises the
 * current state of a single settings object. All methods are lazy iterators, so nothing is
 * compared until the sequence is enumerated, and enumerating again repeats the work. GetChanges
 * values are either the new value as text or one of the fixed words Change, Show and Hide.
 */
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonDeviceEnum = DRATELIO.Common.TestData.Enums.DeviceEnum;

namespace DRATELIO.ViewModelsLib.Class
{
	public static class SettingsExtensions
	{
		/// <summary>
		/// Change reports that a text or path field differs without including either value.
		/// </summary>
		private static readonly string m_change = "Change";
		private static readonly string m_show = "Show";
		private static readonly string m_hide = "Hide";

		/// <summary>
		/// Yields pairs in a fixed order: language, device order, ear side, view mode, symbol set,
		/// then serial numbers. For device order only the new first entry is reported, so a
		/// reshuffle that keeps the same first device still yields that device.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetChanges(this GeneralSettings newSettings, GeneralSettings oldSettings)
		{
			if (newSettings.Language != oldSettings.Language)
			{
				yield return new Tuple<string, string>("UiLanguage", newSettings.Language.ToString());
			}
			if (!newSettings.DeviceOrder.SequenceEqual(oldSettings.DeviceOrder))
			{
				yield return new Tuple<string, string>("DeviceOrder", newSettings.DeviceOrder.First().ToString());
			}
			if (newSettings.EarSideIsInterchanged != oldSettings.EarSideIsInterchanged)
			{
				yield return new Tuple<string, string>("EarSideIsInterchanged", newSettings.EarSideIsInterchanged.ToString());
			}
			if (newSettings.ViewMode != oldSettings.ViewMode)
			{
				yield return new Tuple<string, string>("ViewMode", newSettings.ViewMode.ToString());
			}
			if (newSettings.AudiogramSymbolSet != oldSettings.AudiogramSymbolSet)
			{
				yield return new Tuple<string, string>("AudiogramSymbolSet", newSettings.AudiogramSymbolSet.ToString());
			}
			// The inner join on Type pairs devices present in both lists; a device in only one
			// list is ignored. The default enum value marks an unchanged serial and is filtered
			// out. Duplicate types produce one pair per matching combination.
			foreach (var deviceType in (from d1 in newSettings.DeviceInfoItems
										join d2 in oldSettings.DeviceInfoItems on d1.Type equals d2.Type
										select (d1, d2, deviceType: (d1.SerialNumber != d2.SerialNumber ? d1.Type : default)))
										.Where(d => d.deviceType != default).Select(d => d.deviceType))
			{
				yield return new Tuple<string, string>("SerialNumber", deviceType.ToString());
			}
		}

		/// <summary>
		/// Facility text edits report Change. The logo yields Show when ImageBuffer goes from null
		/// to set and Hide when it goes back; replacing one image with another yields nothing.
		/// Patient items, each list passed through OrEmpty, are diffed in both directions.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetChanges(this ReportSettings newSettings, ReportSettings oldSettings)
		{
			if (newSettings.FacilityInfo1 != oldSettings.FacilityInfo1)
			{
				yield return new Tuple<string, string>("FacilityInfo1", m_change);
			}
			if (newSettings.FacilityInfo2 != oldSettings.FacilityInfo2)
			{
				yield return new Tuple<string, string>("FacilityInfo2", m_change);
			}
			if (newSettings.FacilityInfo3 != oldSettings.FacilityInfo3)
			{
				yield return new Tuple<string, string>("FacilityInfo3", m_change);
			}
			if (newSettings.FacilityInfo4 != oldSettings.FacilityInfo4)
			{
				yield return new Tuple<string, string>("FacilityInfo4", m_change);
			}
			if (newSettings.ImageBuffer != null && oldSettings.ImageBuffer == null)
			{
				yield return new Tuple<string, string>("FacilityLogo", m_show);
			}
			else if (newSettings.ImageBuffer == null && oldSettings.ImageBuffer != null)
			{
				yield return new Tuple<string, string>("FacilityLogo", m_hide);
			}
			if (newSettings.ShowFacilityLogoOnly != oldSettings.ShowFacilityLogoOnly)
			{
				yield return new Tuple<string, string>("ShowFacilityLogoOnly", m_change);
			}
			// Example: old items {A, B} and new items {B, C} yield (C, Show) and then (A, Hide). B
			// is in both lists and produces nothing.
			foreach (var item in newSettings.PatientInformationItems.OrEmpty())
			{
				if (!oldSettings.PatientInformationItems.OrEmpty().Contains(item))
				{
					yield return new Tuple<string, string>(item.ToString(), m_show);
				}
			}
			foreach (var item in oldSettings.PatientInformationItems.OrEmpty())
			{
				if (!newSettings.PatientInformationItems.OrEmpty().Contains(item))
				{
					yield return new Tuple<string, string>(item.ToString(), m_hide);
				}
			}
			// Each flag reports its new state, so turning ShowSignature on yields (ShowSignature,
			// Show) and turning it off yields Hide.
			if (newSettings.ShowSessionNotes != oldSettings.ShowSessionNotes)
			{
				yield return new Tuple<string, string>("ShowSessionNotes", newSettings.ShowSessionNotes ? m_show : m_hide);
			}
			if (newSettings.ShowExaminer != oldSettings.ShowExaminer)
			{
				yield return new Tuple<string, string>("ShowExaminer", newSettings.ShowExaminer ? m_show : m_hide);
			}
			if (newSettings.ShowSignature != oldSettings.ShowSignature)
			{
				yield return new Tuple<string, string>("ShowSignature", newSettings.ShowSignature ? m_show : m_hide);
			}
			if (newSettings.ShowDeviceType != oldSettings.ShowDeviceType)
			{
				yield return new Tuple<string, string>("ShowDeviceType", newSettings.ShowDeviceType ? m_show : m_hide);
			}
			if (newSettings.ShowSerialNumber != oldSettings.ShowSerialNumber)
			{
				yield return new Tuple<string, string>("ShowSerialNumber", newSettings.ShowSerialNumber ? m_show : m_hide);
			}
			if (newSettings.ShowCalibrationDate != oldSettings.ShowCalibrationDate)
			{
				yield return new Tuple<string, string>("ShowCalibrationDate", newSettings.ShowCalibrationDate ? m_show : m_hide);
			}
		}

		/// <summary>
		/// Enable flags report Show or Hide for their new state, the page size reports its new
		/// value, and the directory and delimiter report only Change. File name parts are diffed
		/// both ways without OrEmpty, so both collections must be non-null.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetChanges(this ExportSettings newSettings, ExportSettings oldSettings)
		{
			if (newSettings.EnablePdfExport != oldSettings.EnablePdfExport)
			{
				yield return new Tuple<string, string>("EnablePdfExport", newSettings.EnablePdfExport ? m_show : m_hide);
			}
			if (newSettings.PdfPageSize != oldSettings.PdfPageSize)
			{
				yield return new Tuple<string, string>("PdfPageSize", newSettings.PdfPageSize.ToString());
			}
			if (newSettings.EnableXmlExport != oldSettings.EnableXmlExport)
			{
				yield return new Tuple<string, string>("EnableXmlExport", newSettings.EnableXmlExport ? m_show : m_hide);
			}
			if (newSettings.ExportDirectory != oldSettings.ExportDirectory)
			{
				yield return new Tuple<string, string>("ExportDirectory", m_change);
			}
			if (newSettings.ExportFileNamePartDelimiter != oldSettings.ExportFileNamePartDelimiter)
			{
				yield return new Tuple<string, string>("ExportFileNamePartDelimiter", m_change);
			}
			foreach (var item in newSettings.ExportFileNameParts)
			{
				if (!oldSettings.ExportFileNameParts.Contains(item))
				{
					yield return new Tuple<string, string>(item.ToString(), m_show);
				}
			}
			foreach (var item in oldSettings.ExportFileNameParts)
			{
				if (!newSettings.ExportFileNameParts.Contains(item))
				{
					yield return new Tuple<string, string>(item.ToString(), m_hide);
				}
			}
		}

		/// <summary>
		/// Text fields and IntegrationType report only Change. CreatePdfReport and CreateXmlData
		/// report their new boolean as text, and PdfPageSize reports its new value.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetChanges(this IntegrationSettings newSettings, IntegrationSettings oldSettings)
		{
			if (newSettings.IntegrationType != oldSettings.IntegrationType)
			{
				yield return new Tuple<string, string>("IntegrationType", m_change);
			}
			if (newSettings.ImportDirectory != oldSettings.ImportDirectory)
			{
				yield return new Tuple<string, string>("ImportDirectory", m_change);
			}
			if (newSettings.ImportFileName != oldSettings.ImportFileName)
			{
				yield return new Tuple<string, string>("ImportFileName", m_change);
			}
			if (newSettings.ExportDirectory != oldSettings.ExportDirectory)
			{
				yield return new Tuple<string, string>("ExportDirectory", m_change);
			}
			if (newSettings.ExportFileName != oldSettings.ExportFileName)
			{
				yield return new Tuple<string, string>("ExportFileName", m_change);
			}
			if (newSettings.CreatePdfReport != oldSettings.CreatePdfReport)
			{
				yield return new Tuple<string, string>("CreatePdfReport", newSettings.CreatePdfReport.ToString());
			}
			if (newSettings.ReportFileName != oldSettings.ReportFileName)
			{
				yield return new Tuple<string, string>("ReportFileName", m_change);
			}
			if (newSettings.PdfPageSize != oldSettings.PdfPageSize)
			{
				yield return new Tuple<string, string>("PdfPageSize", newSettings.PdfPageSize.ToString());
			}
			if (newSettings.CreateXmlData != oldSettings.CreateXmlData)
			{
				yield return new Tuple<string, string>("CreateXmlData", newSettings.CreateXmlData.ToString());
			}
			if (newSettings.DataFileName != oldSettings.DataFileName)
			{
				yield return new Tuple<string, string>("DataFileName", m_change);
			}
		}

		/// <summary>
		/// Yields at most three pairs. Each group prefixes every name with a bar, then removes the
		/// leading bar before yielding, so FacilityInfo1 plus a logo gives
		/// "FacilityInfo1|FacilityLogo". A group with nothing set yields no pair.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetTrackedProperties(this ReportSettings settings)
		{
			var sb = new StringBuilder();
			if (!string.IsNullOrEmpty(settings.FacilityInfo1))
			{
				sb.Append("|FacilityInfo1");
			}
			if (!string.IsNullOrEmpty(settings.FacilityInfo2))
			{
				sb.Append("|FacilityInfo2");
			}
			if (!string.IsNullOrEmpty(settings.FacilityInfo3))
			{
				sb.Append("|FacilityInfo3");
			}
			if (!string.IsNullOrEmpty(settings.FacilityInfo4))
			{
				sb.Append("|FacilityInfo4");
			}
			if (settings.ImageBuffer != null)
			{
				sb.Append("|FacilityLogo");
			}
			if (sb.Length > 0)
			{
				yield return new Tuple<string, string>("FacilityInformation ", sb.Remove(0, 1).ToString());
			}
			// The ?. guard makes a null item array count as empty, so no PatientInformation pair
			// is yielded.
			if (settings.PatientInformationItems?.Length > 0)
			{
				yield return new Tuple<string, string>("PatientInformation", settings.PatientInformationItems.StringJoin("|"));
			}
			// The builder still holds the facility names after Remove and ToString, so without
			// this Clear they would lead the miscellaneous list.
			sb.Clear();
			if (settings.ShowSessionNotes)
			{
				sb.Append("|ShowSessionNotes");
			}
			if (settings.ShowExaminer)
			{
				sb.Append("|ShowExaminer");
			}
			if (settings.ShowSignature)
			{
				sb.Append("|ShowSignature");
			}
			if (settings.ShowDeviceType)
			{
				sb.Append("|ShowDeviceType");
			}
			if (settings.ShowSerialNumber)
			{
				sb.Append("|ShowSerialNumber");
			}
			if (settings.ShowCalibrationDate)
			{
				sb.Append("|ShowCalibrationDate");
			}
			if (sb.Length > 0)
			{
				yield return new Tuple<string, string>("MiscellaneousInformation ", sb.Remove(0, 1).ToString());
			}
		}

		/// <summary>
		/// Always yields the file name parts first. ExportPdf adds the page size; ExportXml and any
		/// other command add nothing more.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetTrackedProperties(this ExportSettings settings, CommandEnum command)
		{
			yield return new Tuple<string, string>("ExportFileNameParts", settings.ExportFileNameParts.StringJoin("|"));
			switch (command)
			{
				case CommandEnum.ExportPdf:
					yield return new Tuple<string, string>("PdfPageSize", settings.PdfPageSize.ToString());
					break;
				case CommandEnum.ExportXml:
					break;
			}
		}

		/// <summary>
		/// IntegrationType is upper-cased. The page size appears only when a PDF report is created,
		/// and XML data is reported only when it is enabled and the integration type is not Other.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> GetTrackedProperties(this IntegrationSettings settings)
		{
			yield return new Tuple<string, string>("IntegrationType", settings.IntegrationType.ToString().ToUpper());
			if (settings.CreatePdfReport)
			{
				yield return new Tuple<string, string>("CreatePdfReport", settings.CreatePdfReport.ToString());
				yield return new Tuple<string, string>("PdfPageSize", settings.PdfPageSize.ToString());
			}
			if (settings.CreateXmlData && settings.IntegrationType != Settings.Enums.IntegrationTypeEnum.Other)
			{
				yield return new Tuple<string, string>("CreateXmlData", settings.CreateXmlData.ToString());
			}
		}
	}
}
