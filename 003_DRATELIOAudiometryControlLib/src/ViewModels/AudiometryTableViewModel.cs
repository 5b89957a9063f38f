/*
 * Builds the display model for an audiometry results table, either from one tone audiometry
 * collection or from a two-sided test data view model, in a base or a masking layout. The public
 * Create picks an overload by the runtime type of the view model, and that overload switches on
 * the table type and fills the properties in one object initializer. Setters and the constructor
 * are private, so Create is the only way to get an instance. Column GridLength and minimum-width
 * pairs choose which of the conduction type, ear side and unit columns show. Base layouts call
 * ChangeColor(Colors.White) on the source items' view models before reading them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using DRATELIO.Common.TestData.Enums;

using DRATELIO.AudiometryControlLib.Class;

using DRATELIO.SybeNo.Class;

using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;

using DRATELIO.TranslationLib;

using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class AudiometryTableViewModel : BaseViewModel
	{
		#region Properties

		/// <summary>
		/// True only for the masking table built from test data, where left and right items
		/// alternate in ToneAudiometryItems.
		/// </summary>
		public bool ShowsBothEarSides { get; private set; }
		public bool ShowHighFrequencies { get; private set; }

		public string Header { get; private set; }
		public Brush HeaderBrush { get; private set; }
		public string LocalizedThresholdMethod { get; private set; }

		/// <summary>
		/// Auto sizes a column to its content, Star shares the remaining width, and new
		/// GridLength(0) collapses it; each MinWidth goes with the width above it.
		/// </summary>
		public GridLength ConductionTypeColumnWidth { get; private set; }
		public double ConductionTypeColumnMinWidth { get; private set; }

		public GridLength EarSideColumnWidth { get; private set; }
		public double EarSideColumnMinWidth { get; private set; }

		public GridLength UnitColumnWidth { get; private set; }
		public double UnitColumnMinWidth { get; private set; }

		/// <summary>
		/// Each tuple pairs a row title with its brush. It is built by a deferred Select, so titles
		/// are computed again on each enumeration.
		/// </summary>
		public IEnumerable<Tuple<string, Brush>> LocalizedConductionTypes { get; private set; }

		public string[] LocalizedFrequencies { get; private set; }

		public IEnumerable<ToneAudiometryItem> ToneAudiometryItems { get; private set; }

		public string LocalizedUnitHzLabel { get; private set; }
		public string LocalizedUnitDecibelsHearingLevelLabel { get; private set; }

		/// <summary>
		/// Set only by the base layout of a single collection; every other case leaves null and
		/// false.
		/// </summary>
		public IEnumerable<PureToneAveragesViewModel> PureToneAveragesInfos { get; private set; }
		public bool ShowPureToneAverages { get; private set; }

		#endregion

		#region Constructors

		private AudiometryTableViewModel() { }

		#endregion

		#region Methods

		/// <summary>
		/// A null argument or any other type falls to default and returns null, not an exception.
		/// </summary>
		public static AudiometryTableViewModel Create(BaseViewModel viewModel, TableTypeEnum tableType)
		{
			switch (viewModel)
			{
				case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
					return Create(toneAudiometryCollectionViewModel, tableType);
				case TestDataViewModel testDataViewModel:
					return Create(testDataViewModel, tableType);
				default:
					return null;
			}
		}

		private static AudiometryTableViewModel Create(ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel, TableTypeEnum tableType)
		{
			switch (tableType)
			{
				case TableTypeEnum.BASE:
					{
						// Only the primary items are recolored here; secondary view models' items
						// are read without ChangeColor.
						toneAudiometryCollectionViewModel.ToneAudiometryItems.ForEach(t => t.ViewModel.ChangeColor(Colors.White));

						// Primary items come before all secondary items, and OrderBy is stable, so
						// among items with an equal conduction type the primary ones stay first.
						// ToList takes one snapshot that both ToneAudiometryItems and
						// LocalizedConductionTypes read.
						var toneAudiometryInfos = toneAudiometryCollectionViewModel.ToneAudiometryItems
							.Concat(toneAudiometryCollectionViewModel.SecondaryViewModels.SelectMany(
								secondaryViewModel => secondaryViewModel.ToneAudiometryItems))
							.OrderBy(m => m.ViewModel.ConductionType, new ConductionTypeComparer()).ToList();

						// Single-side base layout: conduction type and unit columns auto-size with
						// floors of 74 and 56, and the ear side column is hidden.
						return new AudiometryTableViewModel
						{
							ShowsBothEarSides = false,
							ShowHighFrequencies = toneAudiometryCollectionViewModel.ShowHighFrequencies,

							Header = toneAudiometryCollectionViewModel.LocalizedEarSide,
							LocalizedThresholdMethod = toneAudiometryCollectionViewModel.LocalizedThresholdMethod,
							HeaderBrush = toneAudiometryCollectionViewModel.EarSideBrush,

							ConductionTypeColumnWidth = new GridLength(1, GridUnitType.Auto),
							ConductionTypeColumnMinWidth = 74,

							EarSideColumnWidth = new GridLength(0),
							EarSideColumnMinWidth = 0,

							UnitColumnWidth = new GridLength(1, GridUnitType.Auto),
							UnitColumnMinWidth = 56,

							LocalizedFrequencies = toneAudiometryCollectionViewModel.LocalizedFrequencies,

							ToneAudiometryItems = toneAudiometryInfos,

							LocalizedConductionTypes = toneAudiometryInfos.Select(
								x => new Tuple<string, Brush>(GetTitle(x), x.ViewModel.ColorBrush)),

							LocalizedUnitHzLabel = toneAudiometryCollectionViewModel.LocalizedUnitHzLabel,
							LocalizedUnitDecibelsHearingLevelLabel =
								toneAudiometryCollectionViewModel.LocalizedUnitDecibelsHearingLevelLabel,

							PureToneAveragesInfos = toneAudiometryCollectionViewModel.PureToneAveragesViewModel.ToEnumerable(),
							ShowPureToneAverages = toneAudiometryCollectionViewModel.ShowPureToneAverages
						};
					}
				// Masking rows are the mask items, titled by their short conduction type on white.
				// The unit column is hidden, and pure tone averages are left unset.
				case TableTypeEnum.MASKING:
					{
						return new AudiometryTableViewModel
						{
							ShowsBothEarSides = false,
							ShowHighFrequencies = toneAudiometryCollectionViewModel.ShowHighFrequencies,

							Header = toneAudiometryCollectionViewModel.MeasurementType == MeasurementTypeEnum.SPEECH_AUDIOMETRY
								? LanguageReader.Instance.GetString(StringIDEnum.IDS_STRING120, false)
								: LanguageReader.Instance.GetString(StringIDEnum.IDS_STRING121, false),
							LocalizedThresholdMethod = string.Empty,
							HeaderBrush = toneAudiometryCollectionViewModel.EarSideBrush,

							ConductionTypeColumnWidth = new GridLength(1, GridUnitType.Star),
							ConductionTypeColumnMinWidth =
								toneAudiometryCollectionViewModel.ConductionTypeLabelProvider.UseAcOrIpExtension ? 44 : 26,

							EarSideColumnWidth = new GridLength(0),
							EarSideColumnMinWidth = 0,

							UnitColumnWidth = new GridLength(0),
							UnitColumnMinWidth = 0,

							LocalizedFrequencies = toneAudiometryCollectionViewModel.LocalizedFrequencies,

							LocalizedConductionTypes = toneAudiometryCollectionViewModel.ToneAudiometryMaskItems
								.Select(x => new Tuple<string, Brush>(x.ShortLocalizedConductionType, Brushes.White)),

							ToneAudiometryItems = toneAudiometryCollectionViewModel.ToneAudiometryMaskItems,

							LocalizedUnitHzLabel = string.Empty,
							LocalizedUnitDecibelsHearingLevelLabel = string.Empty
						};
					}
				// Reached for any TableTypeEnum value other than BASE and MASKING.
				default:
					throw new InvalidEnumArgumentException(nameof(tableType), (int)tableType, typeof(TableTypeEnum));
			}
		}

		/// <summary>
		/// Title rule: the AckageSWedel conduction type shows the sub-measurement type. Any other
		/// type shows the condition label when the condition is Aided, otherwise the conduction
		/// type label.
		/// </summary>
		private static string GetTitle(ToneAudiometryItem item)
		{
			return ConductionTypes.AckageSWedel == item.ViewModel.ConductionType
				? item.LocalizedSubMeasurementType
				: ConditionEnum.Aided == item.ViewModel.Condition ? item.LocalizedCondition : item.LocalizedConductionType;
		}

		private static AudiometryTableViewModel Create(TestDataViewModel testDataViewModel, TableTypeEnum tableType)
		{
			// The as casts give null for a side that is missing or is not a tone audiometry
			// collection, and each later use of a side handles that.
			var toneAudiometryCollectionViewModelLeft = testDataViewModel.LhsViewModel as ToneAudiometryCollectionViewModel;
			var toneAudiometryCollectionViewModelRight = testDataViewModel.RhsViewModel as ToneAudiometryCollectionViewModel;

			switch (tableType)
			{
				case TableTypeEnum.BASE:
					{
						// The null-conditional call skips recoloring on a side that is absent.
						toneAudiometryCollectionViewModelLeft?.ToneAudiometryItems.ForEach(t => t.ViewModel.ChangeColor(Colors.White));
						toneAudiometryCollectionViewModelRight?.ToneAudiometryItems.ForEach(t => t.ViewModel.ChangeColor(Colors.White));

						// Shared settings such as frequencies, threshold method and unit labels
						// come from the left side when present, otherwise from the right.
						var toneAudiometryCollectionViewModel = toneAudiometryCollectionViewModelLeft ?? toneAudiometryCollectionViewModelRight;

						// With a left side, its items are combined with the right side's items
						// through Merge before sorting; without one, only the right items are
						// sorted.
						var toneAudiometryInfos = (toneAudiometryCollectionViewModelLeft != null)
							? toneAudiometryCollectionViewModelLeft.ToneAudiometryItems
								.Merge(toneAudiometryCollectionViewModelRight?.ToneAudiometryItems)
								.OrderBy(m => m.ViewModel.ConductionType, new ConductionTypeComparer()).ToList()
							: toneAudiometryCollectionViewModelRight.ToneAudiometryItems
								.OrderBy(m => m.ViewModel.ConductionType, new ConductionTypeComparer()).ToList();

						// Two-sided base layout: the header and brush are the Both ear side, the
						// conduction column takes star width with a floor of 44 when
						// UseAcOrIpExtension is set and 26 otherwise, and units are hidden.
						return new AudiometryTableViewModel
						{
							ShowsBothEarSides = false,
							ShowHighFrequencies = toneAudiometryCollectionViewModel.ShowHighFrequencies,

							Header = EarSide.Both.ToLocalizedString(),
							LocalizedThresholdMethod = toneAudiometryCollectionViewModel.LocalizedThresholdMethod,
							HeaderBrush = EarSideBrushes.Both,

							ConductionTypeColumnWidth = new GridLength(1, GridUnitType.Star),
							ConductionTypeColumnMinWidth =
								toneAudiometryCollectionViewModel.ConductionTypeLabelProvider.UseAcOrIpExtension ? 44 : 26,

							EarSideColumnWidth = new GridLength(0),
							EarSideColumnMinWidth = 0,

							UnitColumnWidth = new GridLength(0),
							UnitColumnMinWidth = 0,

							LocalizedFrequencies = toneAudiometryCollectionViewModel?.LocalizedFrequencies,

							ToneAudiometryItems = toneAudiometryInfos,

							LocalizedConductionTypes = toneAudiometryInfos.Select(
								x => new Tuple<string, Brush>(GetTitle(x), x.ViewModel.ColorBrush)),

							LocalizedUnitHzLabel = toneAudiometryCollectionViewModel.LocalizedUnitHzLabel,
							LocalizedUnitDecibelsHearingLevelLabel =
								toneAudiometryCollectionViewModel.LocalizedUnitDecibelsHearingLevelLabel,
						};
					}
				case TableTypeEnum.MASKING:
					{
						// Left and right mask items are zipped into pairs. ToneAudiometryItems
						// flattens the pairs as left, right, left, right, and the ear side column
						// gets star width. Zip stops at the shorter list, so a left list of 3 and
						// a right list of 2 give 2 pairs (4 items). With no left side, both row
						// sequences are null.
						return new AudiometryTableViewModel
						{
							ShowsBothEarSides = true,
							ShowHighFrequencies = testDataViewModel.ShowHighFrequencies,

							Header = testDataViewModel.MeasurementType == MeasurementTypeEnum.SPEECH_AUDIOMETRY
								? LanguageReader.Instance.GetString(StringIDEnum.IDS_STRING120, false)
								: LanguageReader.Instance.GetString(StringIDEnum.IDS_STRING121, false),
							LocalizedThresholdMethod = (toneAudiometryCollectionViewModelLeft ?? toneAudiometryCollectionViewModelRight)?.LocalizedThresholdMethod,
							HeaderBrush = EarSideBrushes.Both,

							ConductionTypeColumnWidth = new GridLength(1, GridUnitType.Star),
							ConductionTypeColumnMinWidth = 26,

							EarSideColumnWidth = new GridLength(1, GridUnitType.Star),
							EarSideColumnMinWidth = 26,

							UnitColumnWidth = new GridLength(0),
							UnitColumnMinWidth = 0,

							LocalizedFrequencies = (toneAudiometryCollectionViewModelLeft ?? toneAudiometryCollectionViewModelRight)?.LocalizedFrequencies,

							LocalizedConductionTypes = toneAudiometryCollectionViewModelLeft?.ToneAudiometryMaskItems?.Zip(
								toneAudiometryCollectionViewModelRight?.ToneAudiometryMaskItems
									?? toneAudiometryCollectionViewModelLeft.ToneAudiometryMaskItems.Select(x => default(ToneAudiometryItem)),
								(lhsItem, rhsItem) => new[] { lhsItem, rhsItem }).Select(itemPair =>
							{
								// With no right side, each left item is paired with null: left [A,
								// B] gives pairs [A, null] and [B, null] and titles A and B. The
								// title comes from the left item unless it is null.
								var toneAudiometryItem = itemPair[0] ?? itemPair[1];
								return new Tuple<string, Brush>(toneAudiometryItem?.ShortLocalizedConductionType, Brushes.White);
							}),

							ToneAudiometryItems = toneAudiometryCollectionViewModelLeft?.ToneAudiometryMaskItems?.Zip(
								toneAudiometryCollectionViewModelRight?.ToneAudiometryMaskItems
									?? toneAudiometryCollectionViewModelLeft.ToneAudiometryMaskItems.Select(x => default(ToneAudiometryItem)),
								(lhsItem, rhsItem) => new[] { lhsItem, rhsItem })?.SelectMany(itemPair => itemPair),

							LocalizedUnitHzLabel = string.Empty,
							LocalizedUnitDecibelsHearingLevelLabel = string.Empty
						};
					}
				// Any table type other than BASE and MASKING throws, as in the single-collection
				// overload.
				default:
					throw new InvalidEnumArgumentException(nameof(tableType), (int)tableType, typeof(TableTypeEnum));
			}
		}
		#endregion
	}
}
