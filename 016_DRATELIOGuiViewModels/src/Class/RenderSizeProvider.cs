/*
 * Computes how much space a measurement view model needs when it is rendered for printout. A set
 * of fixed sizes is exposed as properties, and a few of them are aliases of others. GetSize first
 * dispatches on the view model's runtime type, then on its measurement type and display settings.
 * It either returns one of the fixed sizes or adds a base height to row heights multiplied by
 * counts that the view model reports. Combinations that the code does not handle throw instead of
 * returning a size.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Rendering;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Class
{
	public class RenderSizeProvider
	{
		/// <summary>
		/// Default view model for the parameterless GetSize. It may be null when the provider is
		/// only used through GetSize(BaseViewModel).
		/// </summary>
		readonly BaseViewModel m_viewModel;

		/// <summary>
		/// Most of these sizes share a width of 1084, so with the current values the Math.Max width
		/// calculations below resolve to 1084.
		/// </summary>
		public Size PrintoutSize { get; } = new(1084, 550);
		public Size DualAudiogramPrintoutSize { get; } = new(1084, 598);
		public Size TableBasePrintoutSize { get; } = new(1084, 166);
		public Size TableRowPrintoutSize { get; } = new(1084, 27);
		public Size DualAudiogramWithTablePrintoutSize { get; } = new(1084, 698);
		public Size SingleAudiogramPrintoutSize { get; } = new(798, 680);
		public Size SingleAudiogramWithTablePrintoutSize { get; } = new(1084, 962);
		public Size SingleHfAudiogramPrintoutSize { get; } = new(1084, 708);
		public Size SingleHfAudiogramWithTablePrintoutSize { get; } = new(1084, 904);
		public Size SingleSpeechAudiogramPrintoutSize { get; } = new(1084, 545);
		/// <summary>
		/// These four aliases are computed on each read, so they follow the size they point at.
		/// Freiburger uses the speech audiogram, QuickSin the speech table base, ABLB the single
		/// audiogram and MLB the dual audiogram.
		/// </summary>
		public Size SingleFreiburgerAudiogramPrintoutSize => SingleSpeechAudiogramPrintoutSize;
		public Size QuickSinTableBasePrintoutSize => SpeechTableBasePrintoutSize;
		public Size AblbDiagramPrintoutSize => SingleAudiogramPrintoutSize;
		public Size MlbDiagramPrintoutSize => DualAudiogramPrintoutSize;
		public Size ReflexRowPrintoutSize { get; } = new(1084, 95);
		public Size ReflexDecayRowPrintoutSize { get; } = new(1084, 215);
		public Size OaeDiagramPrintoutSize { get; } = new(1084, 430);
		public Size OaeTableRowPrintoutSize { get; } = new(1084, 25);
		public Size SpeechTableBasePrintoutSize { get; } = new(1084, 80);
		public Size FreiburgerTableBasePrintoutSize { get; } = new(1084, 48);
		public Size ToneDecayDiagramPrintoutSize { get; } = new(1084, 506);

		public RenderSizeProvider(BaseViewModel viewModel = null)
		{
			m_viewModel = viewModel;
		}

		/// <summary>
		/// Uses the view model given to the constructor, and throws InvalidOperationException if
		/// none was given.
		/// </summary>
		public Size GetSize() => GetSize(m_viewModel ?? throw new InvalidOperationException());

		/// <summary>
		/// Computed sizes read row counts from the view model at call time, so those counts must be
		/// current before this is called.
		/// </summary>
		public Size GetSize(BaseViewModel viewModel)
		{
			// Type patterns never match null, so a null argument reaches the case null branch. Any
			// other unmatched type reaches default.
			switch (viewModel)
			{
				case TestDataViewModel testData:
					switch (testData.MeasurementType)
					{
						// These measurement types get the general 1084 by 550 size, whatever the
						// display settings are.
						case MeasurementTypeEnum.ActionPanel:
						case MeasurementTypeEnum.SpeechFollowup:
						case MeasurementTypeEnum.Srt:
						case MeasurementTypeEnum.QuickSin:
						case MeasurementTypeEnum.Sisi:
						case MeasurementTypeEnum.Tympanometry:
						case MeasurementTypeEnum.EtfIntact:
						case MeasurementTypeEnum.EtfPerforated:
						case MeasurementTypeEnum.Langenbeck:
							return PrintoutSize;
						case MeasurementTypeEnum.PureTone:
							switch (testData.DeviceViewModel.SettingsViewModel.ViewMode)
							{
								case ViewModeEnum.Combined:
									// This table layout uses two rows per audiometry table row
									// plus one row per pure tone average. For example, 3 table
									// rows and 2 averages give 166 + 2*3*27 + 2*27 = 382 high and
									// 1084 wide.
									return new()
									{
										Width = Math.Max(TableBasePrintoutSize.Width, TableRowPrintoutSize.Width),
										Height = TableBasePrintoutSize.Height
										+ 2 * testData.AudiometryTableRowCount * TableRowPrintoutSize.Height
										+ testData.PureToneAveragesInfoCount * TableRowPrintoutSize.Height
									};
								case ViewModeEnum.InLine:
									// When ShowMask is set, the with-table variant is chosen. With
									// high frequencies that gives 1084 by 904 or 1084 by 708;
									// otherwise it gives 1084 by 962 or 798 by 680.
									if (testData.ShowHighFrequencies)
										if (testData.ShowMask)
											return SingleHfAudiogramWithTablePrintoutSize;
										else
											return SingleHfAudiogramPrintoutSize;
									return testData.ShowMask
										? SingleAudiogramWithTablePrintoutSize
										: SingleAudiogramPrintoutSize;
								case ViewModeEnum.SideBySide:
								case ViewModeEnum.Stacked:
								case ViewModeEnum.Mono:
									// SideBySide, Stacked and Mono share the dual size: 1084 by
									// 698 with ShowMask, else 1084 by 598.
									return testData.ShowMask
										? DualAudiogramWithTablePrintoutSize
										: DualAudiogramPrintoutSize;
								// Listed but unsupported enum values raise
								// InvalidEnumArgumentException, while unlisted values reach
								// default and raise ArgumentOutOfRangeException. The nested
								// switches below follow the same split.
								case ViewModeEnum.Unknown:
								case ViewModeEnum.Separated:
									throw new InvalidEnumArgumentException(nameof(testData.DeviceViewModel.SettingsViewModel.ViewMode));
								default:
									throw new ArgumentOutOfRangeException(nameof(testData.DeviceViewModel.SettingsViewModel.ViewMode));
							}
						case MeasurementTypeEnum.Unknown:
						case MeasurementTypeEnum.Reserved1:
							throw new InvalidEnumArgumentException(nameof(testData.MeasurementType));
						case MeasurementTypeEnum.Oae:
							// The height is the diagram height plus one 25-high row per OAE
							// frequency, so 6 frequencies give 430 + 150 = 580.
							return new()
							{
								Width = OaeDiagramPrintoutSize.Width,
								Height = OaeDiagramPrintoutSize.Height
								+ testData.OaeFrequencyCount * OaeTableRowPrintoutSize.Height
							};
						case MeasurementTypeEnum.Speech:
							switch (testData.DeviceViewModel.SettingsViewModel.DisplayType)
							{
								case Common.TestData.Enums.DisplayTypeEnum.Table:
									// The speech table is 80 high plus 27 per row, so 4 rows give
									// 188.
									return new()
									{
										Width = Math.Max(SpeechTableBasePrintoutSize.Width, TableRowPrintoutSize.Width),
										Height = SpeechTableBasePrintoutSize.Height
										+ testData.SpeechAudiometryTableRowCount * TableRowPrintoutSize.Height
									};
								// All of these graphical speech display types share the 1084 by
								// 545 size.
								case Common.TestData.Enums.DisplayTypeEnum.InLine:
								case Common.TestData.Enums.DisplayTypeEnum.Graph:
								case Common.TestData.Enums.DisplayTypeEnum.Complete:
								case Common.TestData.Enums.DisplayTypeEnum.OldDinNotation:
								case Common.TestData.Enums.DisplayTypeEnum.SpeechMiddle:
									return SingleSpeechAudiogramPrintoutSize;
								case Common.TestData.Enums.DisplayTypeEnum.Unknown:
								case Common.TestData.Enums.DisplayTypeEnum.SideBySide:
								case Common.TestData.Enums.DisplayTypeEnum.Combined:
								case Common.TestData.Enums.DisplayTypeEnum.Separated:
									throw new InvalidEnumArgumentException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
								default:
									throw new ArgumentOutOfRangeException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
							}
						case MeasurementTypeEnum.FreiburgerSpeech:
							switch (testData.DeviceViewModel.SettingsViewModel.DisplayType)
							{
								case Common.TestData.Enums.DisplayTypeEnum.Table:
								case Common.TestData.Enums.DisplayTypeEnum.InLine:
								case Common.TestData.Enums.DisplayTypeEnum.Audiogram:
								case Common.TestData.Enums.DisplayTypeEnum.Graph:
									// The count is read once, so the comparison and the height use
									// the same value.
									var numberOfTableRows = testData.FreiburgerAudiometryTableRowCount;
									// When there are table rows, the table is stacked on the
									// audiogram: 2 rows give 48 + 2*27 + 545 = 647 high and 1084
									// wide. A count of 0 or less returns only the 1084 by 545
									// audiogram size.
									return numberOfTableRows > 0
										? new Size
										{
											Width = Math.Max(Math.Max(FreiburgerTableBasePrintoutSize.Width, TableRowPrintoutSize.Width), SingleFreiburgerAudiogramPrintoutSize.Width),
											Height = FreiburgerTableBasePrintoutSize.Height + numberOfTableRows * TableRowPrintoutSize.Height + SingleFreiburgerAudiogramPrintoutSize.Height
										}
										: SingleFreiburgerAudiogramPrintoutSize;
								case Common.TestData.Enums.DisplayTypeEnum.Unknown:
								case Common.TestData.Enums.DisplayTypeEnum.SideBySide:
								case Common.TestData.Enums.DisplayTypeEnum.Combined:
								case Common.TestData.Enums.DisplayTypeEnum.Separated:
									throw new InvalidEnumArgumentException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
								default:
									throw new ArgumentOutOfRangeException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
							}
						case MeasurementTypeEnum.QuickSinSpeech:
							switch (testData.DeviceViewModel.SettingsViewModel.DisplayType)
							{
								case Common.TestData.Enums.DisplayTypeEnum.Table:
								case Common.TestData.Enums.DisplayTypeEnum.eDiagnostics:
									// The height is 80 plus 27 per entry of BothSidesViewModel,
									// counted by enumerating it with LINQ Count. For example, 2
									// entries give 134.
									return new()
									{
										Height = QuickSinTableBasePrintoutSize.Height
										+ testData.BothSidesViewModel.Count()
										* TableRowPrintoutSize.Height,

										Width = Math.Max(QuickSinTableBasePrintoutSize.Width, TableRowPrintoutSize.Width)
									};
								case Common.TestData.Enums.DisplayTypeEnum.Unknown:
								case Common.TestData.Enums.DisplayTypeEnum.SideBySide:
								case Common.TestData.Enums.DisplayTypeEnum.InLine:
								case Common.TestData.Enums.DisplayTypeEnum.Combined:
								case Common.TestData.Enums.DisplayTypeEnum.Separated:
									throw new InvalidEnumArgumentException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
								default:
									throw new ArgumentOutOfRangeException(nameof(testData.DeviceViewModel.SettingsViewModel.DisplayType));
							}
						case MeasurementTypeEnum.Ablb:
							return AblbDiagramPrintoutSize;
						case MeasurementTypeEnum.Mlb:
							return MlbDiagramPrintoutSize;
						case MeasurementTypeEnum.ToneDecay:
							return ToneDecayDiagramPrintoutSize;
						case MeasurementTypeEnum.OccludedEarCanalEffect:
							// Only InLine and SideBySide produce a size here, and both use
							// with-table variants. Stacked and Mono are not listed, so they reach
							// default.
							switch (testData.DeviceViewModel.SettingsViewModel.ViewMode)
							{
								case ViewModeEnum.InLine:
									return SingleAudiogramWithTablePrintoutSize;
								case ViewModeEnum.SideBySide:
									return DualAudiogramWithTablePrintoutSize;
								case ViewModeEnum.Unknown:
								case ViewModeEnum.Combined:
								case ViewModeEnum.Separated:
									throw new InvalidEnumArgumentException(nameof(testData.DeviceViewModel.SettingsViewModel.ViewMode));
								default:
									throw new ArgumentOutOfRangeException(nameof(testData.DeviceViewModel.SettingsViewModel.ViewMode));
							}
						default:
							throw new ArgumentOutOfRangeException(nameof(testData.MeasurementType));
					}
				case ReflexStackViewModel reflexStackViewModel:
					// The height is one 95-high row per DistinctEarSidesAndReflexModes count,
					// minus 5 once. For example, 2 gives 2*95 - 5 = 185.
					return new()
					{
						Width = ReflexRowPrintoutSize.Width,
						Height = reflexStackViewModel.DistinctEarSidesAndReflexModes
						* ReflexRowPrintoutSize.Height - 5
					};
				case ReflexDecayStackViewModel reflexDecayStackViewModel:
					// This uses the same scheme with 215-high rows, so 2 gives 425.
					return new()
					{
						Width = ReflexDecayRowPrintoutSize.Width,
						Height = reflexDecayStackViewModel.DistinctEarSidesAndReflexModes
						* ReflexDecayRowPrintoutSize.Height - 5
					};
				case DualSisiViewModel _:
					// The size is fixed: half the table base plus two rows minus 6, which is 83 +
					// 54 - 6 = 131 high and 1084 wide.
					return new()
					{
						Width = Math.Max(TableBasePrintoutSize.Width, TableRowPrintoutSize.Width),
						Height = TableBasePrintoutSize.Height / 2 + 2 * TableRowPrintoutSize.Height - 6
					};
				case null:
					throw new ArgumentNullException(nameof(viewModel));
				default:
					throw new ArgumentException(nameof(viewModel));
			}
		}
	}
}
