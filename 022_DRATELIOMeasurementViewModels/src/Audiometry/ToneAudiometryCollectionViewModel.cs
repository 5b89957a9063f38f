/*
 * Builds the display state of one ear's tone audiogram. It turns a set of tone view models into
 * rows, with an extra mask row per eligible curve, and sets up the pure tone average panel and
 * device view model for that ear. The constructor's order matters: the device view model must
 * exist before rows are built, because each row's threshold availability is computed against it,
 * and the averages panel is built only after the show flag is decided. Secondary collection view
 * models added later, for the frequency table type only, are recoloured as supplemental and take
 * over the averages panel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Media;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ToneAudiometryCollectionViewModel : BaseViewModel, IDiagramLegendPresenter
    {
        /// <summary>
        /// This convenience form wraps the device information in a DeviceViewModel and bundles the
        /// mask and high-frequency flags, together with pureToneAverages.HasAnyData, into
        /// AudiogramOptions.
        /// </summary>
        public ToneAudiometryCollectionViewModel(IEnumerable<ToneAudiometryViewModel> audiometryViewModels, PureToneAverages pureToneAverages, DeviceInformation deviceInformation, MeasurementTypeEnum measurementType, bool showAirConductionMask, bool showBoneConductionMask, bool showInsertPhonesConductionMask, bool showHighFrequencies, EarSide earSide)
            : this(audiometryViewModels, new DeviceViewModel(deviceInformation), measurementType, pureToneAverages, new AudiogramOptions(showAirConductionMask, showBoneConductionMask, showInsertPhonesConductionMask, pureToneAverages.HasAnyData, showHighFrequencies), earSide)
        {
        }

        public ObservableCollection<ToneAudiometryItem> ToneAudiometryItems { get; } = new ObservableCollection<ToneAudiometryItem>();

        public ObservableCollection<ToneAudiometryCollectionViewModel> SecondaryViewModels { get; } = new ObservableCollection<ToneAudiometryCollectionViewModel>();

        public ToneAudiometryCollectionViewModel(IEnumerable<ToneAudiometryViewModel> audiometryViewModels, DeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType, PureToneAverages pureToneAverages, AudiogramOptions audiogramOptions, EarSide earSide)
        {
            MeasurementType = measurementType;
            ShowMask = audiogramOptions.ShowMask;
            // In the audiogram table display, the averages are shown only when this ear has data;
            // other display types take the option value.
            ShowPureToneAverages = DisplayTypeEnum.AudiogramTable == deviceViewModel.SettingsViewModel.DisplayType ? pureToneAverages.HasData(earSide) : audiogramOptions.ShowPureToneAverages;
            ShowHighFrequencies = audiogramOptions.ShowHighFrequencies;
            // One label provider is shared by every row; it is told whether the set holds both AC
            // and insert-phone curves and whether both of their mask options are on.
            ConductionTypeLabelProvider = new ConductionTypeLabelProvider(audiometryViewModels.HasAcAndInsertPhone(), audiogramOptions.ShowAirConductionMask && audiogramOptions.ShowInsertPhonesConductionMask);
            LocalizedEarSide = earSide.ToLocalizedString();
            EarSideColor = EarSideBrushes.Get(earSide).Color;
            EarSideBrush = EarSideBrushes.Get(earSide);
            // Only the first view model decides the method label, and an empty set gives an empty
            // string.
            LocalizedThresholdMethod = audiometryViewModels.FirstOrDefault()?.ThresholdMethod == ThresholdMethodEnum.WeberHotBox
                                           ? LanguageReader.Instance.GetString(StringIDEnum.IDS_WEBER_HOTBOX)
                                           : string.Empty;
            DeviceViewModel = new AudiometryDeviceViewModel(deviceViewModel, measurementType, earSide);
            // Rows follow the conduction order of ConductionTypeComparer, and each mask row
            // directly follows its curve's plain row, sharing the same view model.
            foreach (var audiometryViewModel in audiometryViewModels.OrderBy(v => v.ConductionType, new ConductionTypeComparer()))
            {
                audiometryViewModel.UpdateThresholdFrequencyAvailabilities(DeviceViewModel);
                ToneAudiometryItems.Add(new ToneAudiometryItem{ViewModel = audiometryViewModel, ConductionTypeLabelProvider = ConductionTypeLabelProvider, IsMask = false});
                // A mask row is added only for hearing-loss measurements on a non-Optional ear
                // whose conduction type has its mask option enabled; for example, a BC curve with
                // ShowBoneConductionMask on yields two rows.
                if (audiometryViewModel.SubMeasurementType == SubMeasurementTypesEnum.HearingLoss && EarSide.Optional != audiometryViewModel.EarSide)
                {
                    if ((audiogramOptions.ShowAirConductionMask && ConductionTypes.AC == audiometryViewModel.ConductionType) ||
                        (audiogramOptions.ShowBoneConductionMask && ConductionTypes.BC == audiometryViewModel.ConductionType) ||
                        audiogramOptions.ShowInsertPhonesConductionMask && ConductionTypes.INSERTPHONES == audiometryViewModel.ConductionType)
                    {
                        ToneAudiometryItems.Add(new ToneAudiometryItem { ViewModel = audiometryViewModel, ConductionTypeLabelProvider = ConductionTypeLabelProvider, IsMask = true });
                    }
                }
            }
            // When averages are hidden, the panel gets PureToneAverages.Null instead of the real
            // data.
            PureToneAveragesViewModel = new PureToneAveragesViewModel(ShowPureToneAverages ? pureToneAverages : PureToneAverages.Null, earSide, ConductionTypeLabelProvider, false);
            SecondaryViewModels.CollectionChanged += (sender, args) =>
            {
                // Only additions are handled, only for the frequency table type, and only the
                // first new item; anything that is not a collection view model is ignored.
                if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && MeasurementTypeEnum.FreqAudiometryTable == measurementType)
                {
                    var viewModel = args.NewItems[0] as ToneAudiometryCollectionViewModel;
                    if (viewModel != null)
                    {
                        viewModel.UpdateColor(true);
                        ShowPureToneAverages = viewModel.ShowPureToneAverages;
                        PureToneAveragesViewModel = viewModel.PureToneAveragesViewModel;
                    }
                }
            };
        }

        public virtual MeasurementTypeEnum MeasurementType { get; }

        public ConductionTypeLabelProvider ConductionTypeLabelProvider { get; }

        public AudiometryDeviceViewModel DeviceViewModel { get; }

        public PureToneAveragesViewModel PureToneAveragesViewModel { get; private set; }

        public Color EarSideColor { get; }

        public Brush EarSideBrush { get; }

        public bool ShowMask { get; }

        public bool ShowPureToneAverages { get; private set; }

        public bool ShowHighFrequencies { get; }

        public string LocalizedEarSide { get; }

        public string LocalizedThresholdMethod { get; }

        public string LocalizedUnitHzLabel => LanguageReader.Instance.GetString(StringIDEnum.IDS_USER_INTERFACE_AUDIO_UNIT_HZ_LABEL);

        public string LocalizedUnitDecibelsHearingLevelLabel => LanguageReader.Instance.GetString(StringIDEnum.IDS_USER_INTERFACE_AUDIO_UNIT_DE_LABEL);

        /// <summary>
        /// Column headers come from the first row's thresholds; with no rows the array is empty.
        /// </summary>
        public string[] LocalizedFrequencies => ToneAudiometryItems.FirstOrDefault()?.ViewModel.Thresholds.Select(t => t.LocalizedFrequency).ToArray() ?? new string[] {};

        public IEnumerable<ToneAudiometryItem> ToneAudiometryMaskItems => ToneAudiometryItems.Where(x => x.IsMask);

        public void UpdateColor(bool supplemental)
        {
            foreach (var item in ToneAudiometryItems)
            {
                // Each row picks its colour from its own ear side, so a mask row recolours the
                // same view model as its plain row.
                item.ViewModel.ChangeColor(EarSideBrushes.Get(item.ViewModel.EarSide, supplemental).Color);
            }
            PureToneAveragesViewModel.UpdateColor(supplemental);
        }

        public void ToggleDiagramLegend() => DeviceViewModel.LegendViewModel.ToggleDiagramLegend();

        public void ShowHideDiagramLegend(bool show) => DeviceViewModel.LegendViewModel.ShowHideDiagramLegend(show);
    }
}
