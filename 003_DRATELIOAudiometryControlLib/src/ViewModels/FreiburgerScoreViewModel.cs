/*
 * Formats one row of the Freiburger score table. It wraps a Score together with its measurement's
 * ear, conduction, condition, sub-measurement type and optional FreiburgerSrt model. When a model
 * is present, its percentage, HL level, masking levels and test group names replace the score's
 * own values. A model that is not a single point yields paired "a / b" texts, with "--" for a
 * missing side. The table view model reads IsValid to filter rows and uses IsValidNumbers with
 * FreiburgerSrtModel to collapse each model to its reference row.
 */
using System;
using System.ComponentModel;
using System.Text;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class FreiburgerScoreViewModel : ScoreViewModel
	{
		public FreiburgerScoreViewModel(
			Score score,
			EarSide earSide,
			ConductionTypes conductionType,
			ConditionEnum condition,
			SubMeasurementTypesEnum subMeasurementType,
			FreiburgerSrt freiburgerSrt) : base(score, earSide, conductionType, condition, subMeasurementType)
		{
			FreiburgerSrtModel = freiburgerSrt;
		}

		/// <summary>
		/// Null for plain speech-audiometry rows; rows whose model is the same instance are grouped
		/// together by the table's condensing step.
		/// </summary>
		internal FreiburgerSrt FreiburgerSrtModel { get; }

		public override string LocalizedPercentage
		{
			get
			{
				// The model's percentage replaces the score's whenever a model exists. Only the
				// localized percent unit is appended, and an empty value gives an empty cell.
				var percentage = FreiburgerSrtModel?.Percentage.ToString() ?? base.LocalizedPercentage;
				return string.IsNullOrEmpty(percentage)
					? string.Empty
					: $"{percentage} {LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_PERCENTAGE)}";
			}
		}

		public override string LocalizedIntensity
		{
			get
			{
				var intensity = Model.Intensity?.ToString() ?? string.Empty;
				// Words and Numbers rows, and SRT or Pressfree rows with any status other than
				// Aborted, NoResponse or NoMasking, reach default and throw
				// ArgumentOutOfRangeException.
				switch (SubMeasurementType)
				{
					case SubMeasurementTypesEnum.Undefined:
					case SubMeasurementTypesEnum.Warble:
					case SubMeasurementTypesEnum.Tinnitus:
					case SubMeasurementTypesEnum.Stsb:
						throw new InvalidEnumArgumentException();
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.Aborted:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.Aborted:
					case SubMeasurementTypesEnum.FreiburgerMcl:
						return intensity
						       + " " + LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL);
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.NoResponse:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.NoResponse:
						return string.Empty;
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.NoMasking:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.NoMasking:
						return intensity + " " + LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL)
						                     + " " + LanguageReader.Instance.GetString(StringIDEnum.IDS_NO_MASKING_SHORT);
					case SubMeasurementTypesEnum.FreiburgerSrt:
						// Uses the model's HL level, or the row's Intensity when there is no
						// model, rounded half away from zero: 42.5 shows as 43 and -2.5 as -3.
						var equality = Math.Round(
							FreiburgerSrtModel?.LevelHL ?? Intensity,
							MidpointRounding.AwayFromZero) + " "
						               + LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBHL);
						return equality;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		public override string LocalizedMaskIntensity
		{
			get
			{
				// With a model, its masking level replaces the score's even when it is null, so
				// the cell is then empty whatever the score holds.
				var intensity = FreiburgerSrtModel != null
					? FreiburgerSrtModel?.MaskingLevelSPL?.ToString() ?? string.Empty
					: base.LocalizedMaskIntensity;

				var otherIntensity = FreiburgerSrtModel?.OtherMaskingLevelSPL?.ToString() ?? string.Empty;

				if (FreiburgerSrtModel == null || FreiburgerSrtModel.IsSinglePoint)
				{
					return string.IsNullOrEmpty(intensity)
						? string.Empty
						: $"{intensity} {LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL)}";
				}

				// A two-point model gives both masking levels, e.g. "60 dB SPL / --" when only the
				// first exists; when both are missing the cell is empty.
				if (string.IsNullOrEmpty(intensity) && string.IsNullOrEmpty(otherIntensity))
					return string.Empty;

				var builder = new StringBuilder();
				builder.Append(
					string.IsNullOrEmpty(intensity) ? "--" : $"{intensity} {LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL)}");
				builder.Append(" / ");
				builder.Append(
					string.IsNullOrEmpty(otherIntensity) ? "--" : $"{otherIntensity} {LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL)}");

				return builder.ToString();
			}
		}

		public override string TestDescription
		{
			get
			{
				// A FreiburgerSrt row without a model fails both guards and reaches the final
				// throw, as do the statuses and types not listed here.
				switch (SubMeasurementType)
				{
					case SubMeasurementTypesEnum.FreiburgerSrt when FreiburgerSrtModel?.IsSinglePoint == true:
						return FreiburgerSrtModel.TestGroupName;
					case SubMeasurementTypesEnum.FreiburgerSrt when FreiburgerSrtModel?.IsSinglePoint == false:
						return string.IsNullOrEmpty(FreiburgerSrtModel.TestGroupName)
						       && string.IsNullOrEmpty(FreiburgerSrtModel.OtherTestGroupName)
							? string.Empty
							: GetCombinedTestDescription(" / ");
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.Aborted:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.Aborted:
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.NoResponse:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.NoResponse:
					case SubMeasurementTypesEnum.SpeechAudiometrySrt when Status == ToneAudiometryStatus.NoMasking:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree when Status == ToneAudiometryStatus.NoMasking:
						return TestDescriptor.Item2;
					case SubMeasurementTypesEnum.FreiburgerMcl:
						return TestDescriptor.Item2;
					case SubMeasurementTypesEnum.Undefined:
					case SubMeasurementTypesEnum.Warble:
					case SubMeasurementTypesEnum.Tinnitus:
					case SubMeasurementTypesEnum.Stsb:
						throw new InvalidEnumArgumentException();
				}

				throw new ArgumentOutOfRangeException();
			}
		}

		public override string WrappedTestDescription
		{
			get
			{
				// The "!= false" test sends both a missing model and a single-point model to
				// TestDescription, so only a two-point model is split across lines.
				if (FreiburgerSrtModel?.IsSinglePoint != false) return TestDescription;
				return string.IsNullOrEmpty(FreiburgerSrtModel.TestGroupName)
				       && string.IsNullOrEmpty(FreiburgerSrtModel.OtherTestGroupName)
					? string.Empty
					: GetCombinedTestDescription(Environment.NewLine);
			}
		}

		public bool IsValid
		{
			get
			{
				// SRT, Pressfree and MCL rows count only without an SRT model, and FreiburgerSrt
				// rows count only with one. Words, Numbers and the tone types are always excluded.
				switch (SubMeasurementType)
				{
					case SubMeasurementTypesEnum.Undefined:
					case SubMeasurementTypesEnum.Warble:
					case SubMeasurementTypesEnum.Tinnitus:
					case SubMeasurementTypesEnum.Stsb:
					case SubMeasurementTypesEnum.Words:
					case SubMeasurementTypesEnum.Numbers:
						return false;
					case SubMeasurementTypesEnum.SpeechAudiometrySrt:
					case SubMeasurementTypesEnum.SpeechAudiometriePressfree:
					case SubMeasurementTypesEnum.FreiburgerMcl:
						return FreiburgerSrtModel == null;
					case SubMeasurementTypesEnum.FreiburgerSrt:
						return FreiburgerSrtModel != null;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Marks the rows whose SRT model drives a removal step in the table's CondenseNumbers.
		/// </summary>
		public bool IsValidNumbers =>
			SubMeasurementTypesEnum.FreiburgerSrt == SubMeasurementType && FreiburgerSrtModel != null;

		/// <summary>
		/// Joins the two group names with the separator, putting "--" for an empty side; for
		/// example "A" and "" with " / " give "A / --".
		/// </summary>
		private string GetCombinedTestDescription(string separator)
		{
			var builder = new StringBuilder();
			builder.Append(
				string.IsNullOrEmpty(FreiburgerSrtModel?.TestGroupName) ? "--" : FreiburgerSrtModel?.TestGroupName);
			builder.Append(separator);
			builder.Append(string.IsNullOrEmpty(FreiburgerSrtModel?.OtherTestGroupName)
				? "--"
				: FreiburgerSrtModel?.OtherTestGroupName);

			return builder.ToString();
		}
	}
}
