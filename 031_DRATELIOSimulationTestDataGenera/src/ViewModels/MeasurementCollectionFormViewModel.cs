/*
 * Builds and coordinates fourteen child form view models for one ear side: seven stimulus
 * settings, each once in Reflex and once in Contralateral mode. The rows are reflex rows or
 * reflex-decay rows, depending on the measurement type, and the UI reaches them through a default
 * collection view. Setting EarSide, IsSelected or ShowEarSidesInterchanged on this object passes
 * the value to the children. Reading returns the first child's value, or for IsSelected whether
 * any child is selected. Every child's PropertyChanged goes to one handler, which re-raises
 * IsSelected and forwards listed value changes as PropertySyncRequested. Reset rebuilds the rows,
 * optionally preselects them per device, and sets FormIsEnabled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Data;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class MeasurementCollectionFormViewModel : FormViewModel
    {
        /// <summary>
        /// Fixed at construction; it decides which row type AddModels builds, both in the
        /// constructor and on every Reset.
        /// </summary>
        private readonly MeasurementTypeEnum m_measurementType;
        private readonly EarSide m_earSide;
        /// <summary>
        /// The rows shown in the UI; this same collection instance is cleared and refilled rather
        /// than replaced.
        /// </summary>
        private readonly ObservableCollection<FormViewModel> m_viewModels = new ObservableCollection<FormViewModel>();

        /// <summary>
        /// The rows are built here with whatever SelectedDeviceTypeViewModel the base holds at this
        /// moment; Reset later rebuilds them with the chosen device.
        /// </summary>
        public MeasurementCollectionFormViewModel(EarSide earSide, MeasurementTypeEnum type)
        {
            m_earSide = earSide;
            m_measurementType = type;

            AddModels(m_earSide, m_measurementType);
        }

        /// <summary>
        /// Raised with CollectionView.CurrentItem as sender and the changed property's name, so the
        /// sender is the view's current row, not necessarily the row that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertySyncRequested;

        /// <summary>
        /// Returns a new command on every read. It can run only while at least one matching reflex
        /// row of the given mode is unselected, and it selects all of them.
        /// </summary>
        public ICommand SelectReflexItemsCommand
        {
            get
            {
                return new ParameterCommand<ReflexMode>(p => CanSelectReflex(p),
                    p => OnSelectedReflexItemsChanged(p));
            }
        }

        /// <summary>
        /// Counterpart of SelectReflexItemsCommand: it can run only while a matching row is
        /// selected, and it deselects all of them.
        /// </summary>
        public ICommand DeselectReflexItemsCommand
        {
            get
            {
                return new ParameterCommand<ReflexMode>(p => CanDeselectReflex(p), p => OnDeselectedReflexItemsChanged(p));
            }
        }

        /// <summary>
        /// Liste mit <see cref="FormViewModel"/> für das UI
        /// </summary>
        public ICollectionView CollectionView { get; private set; }

        #region FormViewModel Implementation

        public override EarSide EarSide
        {
            // With no rows, for example for a measurement type that AddModels does not handle,
            // this falls back to L.
            get { return m_viewModels.FirstOrDefault()?.EarSide ?? EarSide.L; }
            set
            {
                foreach (var item in m_viewModels.Where(x => x != null))
                {
                    item.EarSide = value;
                }

                //Benachrichtigung, dass die Eigenschaft geändert wurde
                OnPropertyChanged(nameof(EarSide));
            }
        }

        public override bool IsSelected
        {
            // True as soon as one row is selected; setting a value selects or deselects every
            // non-null row.
            get { return m_viewModels.Any(x => x.IsSelected); }
            set
            {
                foreach (var item in m_viewModels.Where(x => x != null))
                {
                    item.IsSelected = value;
                }

                //Benachrichtigung, dass die Eigenschaft geändert wurde
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        /// <summary>
        /// Reads the first row's value and writes to all rows; this property raises no change
        /// notification itself.
        /// </summary>
        public override bool? ShowEarSidesInterchanged
        {
            get { return m_viewModels?.FirstOrDefault()?.ShowEarSidesInterchanged; }
            set { m_viewModels?.ForEach(v => v.ShowEarSidesInterchanged = value); }
        }

        #endregion

        #region Reflex methods

        /// <summary>
        /// Compares the exact runtime type, so all ReflexDecayFormViewModel rows and any subclass
        /// of ReflexFormViewModel are excluded. In a decay collection the result is always empty.
        /// The query is lazy and is evaluated again on each enumeration.
        /// </summary>
        private IEnumerable<FormViewModel> GetReflexFormViewModels(ReflexMode mode)
        {
            return m_viewModels.Where(p => p.GetType() == typeof(ReflexFormViewModel) &&
                                          ((ReflexFormViewModel)p).ReflexMode == mode);
        }

        private void OnSelectedReflexItemsChanged(ReflexMode itemSelectMode)
        {
            ChangeReflexSelection(itemSelectMode, true);
        }

        private void OnDeselectedReflexItemsChanged(ReflexMode itemSelectMode)
        {
            ChangeReflexSelection(itemSelectMode, false);
        }

        /// <summary>
        /// With no matching rows this returns false, so the select command never runs for a decay
        /// collection.
        /// </summary>
        private bool CanSelectReflex(ReflexMode reflexMode)
        {
            var reflexViewModels = GetReflexFormViewModels(reflexMode);
            return reflexViewModels.Any(p => p.IsSelected == false);
        }

        private bool CanDeselectReflex(ReflexMode reflexMode)
        {
            var reflexViewModels = GetReflexFormViewModels(reflexMode);
            return reflexViewModels.Any(p => p.IsSelected == true);
        }

        #endregion

        /// <summary>
        /// Any measurement type other than ReflexDecay and Reflex neither clears nor adds rows. The
        /// collection view is taken only after the rows are filled.
        /// </summary>
        private void AddModels(EarSide earSide, MeasurementTypeEnum type)
        {
            switch (type)
            {
                case MeasurementTypeEnum.ReflexDecay:
                    AddDecayModels(earSide);
                    break;
                case MeasurementTypeEnum.Reflex:
                    AddReflexModels(earSide);
                    break;
            }

            CollectionView = CollectionViewSource.GetDefaultView(m_viewModels);
        }

        /// <summary>
        /// The device must be stored before AddModels, because the row builders pass
        /// SelectedDeviceTypeViewModel into every new row. The deviceTypeViewModel argument is
        /// dereferenced, so it must not be null.
        /// </summary>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel, bool allItemsEnabled = false)
        {            
            SelectedDeviceTypeViewModel = deviceTypeViewModel;

            AddModels(m_earSide, m_measurementType);

            switch (m_measurementType)
            {
                case MeasurementTypeEnum.ReflexDecay:
                    // Example: Titan, ReflexDecay, allItemsEnabled. The seven Reflex decay rows
                    // are selected and enabled. Each selection runs the Titan rule in
                    // Viewmodel_PropertyChanged, which disables the seven Contralateral rows. On
                    // other devices all fourteen rows are selected.
                    if (allItemsEnabled)
                    {
                        switch (deviceTypeViewModel.Device)
                        {
                            case DeviceEnum.Titan:
                                EnableAllDecays(ReflexMode.Reflex);
                                break;
                            default:
                                EnableAllDecays();
                                break;
                        }
                    }
                    break;
                case MeasurementTypeEnum.Reflex:
                    if (allItemsEnabled)
                    {
                        // Selecting both modes covers all fourteen reflex rows, and each row also
                        // receives the current device.
                        ChangeReflexSelection(ReflexMode.Reflex, true);
                        ChangeReflexSelection(ReflexMode.Contralateral, true);
                    }
                    break;
            }

            // The form is enabled for Titan and IXTADOR70 only.
            if (DeviceEnum.Titan == SelectedDeviceTypeViewModel.Device || DeviceEnum.IXTADOR70 == SelectedDeviceTypeViewModel.Device)
            {
                FormIsEnabled = true;
            }
            else
            {
                FormIsEnabled = false;
            }
        }

        /// <summary>
        /// Pairs are added Reflex first, then Contralateral, for each stimulus: four pure-tone
        /// frequencies, then three noise types at 226.
        /// </summary>
        private void AddDecayModels(EarSide earSide)
        {
            m_viewModels.Clear();

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, 500));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, 500));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, 1000));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, 1000));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, 2000));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, 2000));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, 4000));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, 4000));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.NarrowBandNoise, 226));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.NarrowBandNoise, 226));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.WideBandNoise, 226));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.WideBandNoise, 226));

            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.CustomBandNoise, 226));
            m_viewModels.Add(new ReflexDecayFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.CustomBandNoise, 226));

            RegisterPropertyChanged();
        }

        /// <summary>
        /// Handles PropertyChanged for every row that RegisterPropertyChanged has subscribed.
        /// </summary>
        private void Viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IsSelected):
                    OnPropertyChanged(nameof(IsSelected));

                    //Zeile muss selektiert werden für Validierung
                    if (((FormViewModel)sender).IsSelected)
                    {
                        // Makes the newly selected row the view's current item, which is also the
                        // item that OnPropertySyncRequested later reports as sender.
                        CollectionView?.MoveCurrentTo(sender);
                    }
                    break;

                // These names are forwarded only from exact ReflexFormViewModel senders; the decay
                // names below are forwarded from any sender.
                case "Marker":
                case nameof(ReflexFormViewModel.Sensitivity):
                case nameof(ReflexFormViewModel.TableModeView):
                    if (typeof(ReflexFormViewModel) == sender.GetType())
                    {
                        OnPropertySyncRequested(e.PropertyName);
                    }
                    break;
                case nameof(ReflexDecayFormViewModel.Compliance):
                case nameof(ReflexDecayFormViewModel.Decay):
                case nameof(ReflexDecayFormViewModel.Pressure):
                case nameof(ReflexDecayFormViewModel.Level):
                case nameof(ReflexDecayFormViewModel.Duration):
                case nameof(ReflexDecayFormViewModel.IsViewReversed):
                    OnPropertySyncRequested(e.PropertyName);
                    break;
            }

            // Titan only: after a decay row's selection changes, the rows of the opposite mode are
            // disabled while anything is selected.
            if (DeviceEnum.Titan == SelectedDeviceTypeViewModel?.Device && nameof(IsSelected) == e.PropertyName &&
                sender is ReflexDecayFormViewModel viewmodel)
            {
                //wenn nicht alle Viewmodels selektiert sind, werden alle Viewmodels vom anderen Reflex wieder disabled
                EnableViewModelByReflexMode(viewmodel != null && viewmodel.ReflexMode == ReflexMode.Reflex 
                                                    ? ReflexMode.Contralateral : ReflexMode.Reflex);
            }
        }

        /// <summary>
        /// Example: on Titan one Contralateral row gets selected, so mode is Reflex. All Reflex
        /// decay rows become disabled and all Contralateral rows enabled. When the last selection
        /// is removed, every decay row is enabled again. Reflex rows are never touched.
        /// </summary>
        private void EnableViewModelByReflexMode(ReflexMode mode)
        {
            bool atLeastOneItemSelected = m_viewModels.Any(v => v.IsSelected);

            foreach (var v in m_viewModels)
            {
                //alle FormViewModels auf enabled setzen wenn alle FormViewModels.IsSelected = false sind
                if (v is ReflexDecayFormViewModel vmodel)
                {
                    if (atLeastOneItemSelected)
                    {
                        vmodel.IsEnabled = (vmodel.ReflexMode != mode);
                    }
                    else
                    {
                        vmodel.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selects and enables every decay row in both modes and skips reflex rows; each selection
        /// still passes through the row's PropertyChanged handler.
        /// </summary>
        public void EnableAllDecays()
        {
            foreach (var v in m_viewModels)
            {
                if (!(v is ReflexDecayFormViewModel vmodel) ) continue;
                vmodel.IsSelected = true;
                vmodel.IsEnabled = true;
            }
        }

        /// <summary>
        /// Same as the parameterless overload, but limited to decay rows of enabledMode; rows of
        /// the other mode are left as they are.
        /// </summary>
        public void EnableAllDecays(ReflexMode enabledMode)
        {
            foreach (var v in m_viewModels)
            {
                if (!(v is ReflexDecayFormViewModel vmodel) || vmodel.ReflexMode != enabledMode) continue;
                vmodel.IsSelected = true;
                vmodel.IsEnabled = true;
            }
        }

        /// <summary>
        /// Affects only exact ReflexFormViewModel rows of the mode, so this does nothing in a decay
        /// collection.
        /// </summary>
        public void ChangeReflexSelection(ReflexMode mode, bool isSelected)
        {
            var viewModels = GetReflexFormViewModels(mode);
            foreach (var viewModel in viewModels)
            {
                viewModel.IsSelected = isSelected;
                viewModel.SelectedDeviceTypeViewModel = SelectedDeviceTypeViewModel;
            }
        }

        /// <summary>
        /// Same fourteen-row layout as AddDecayModels, built as ReflexFormViewModel with false for
        /// the extra flag.
        /// </summary>
        private void AddReflexModels(EarSide earSide)
        {
            m_viewModels.Clear();

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, false, 500));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, false, 500));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, false, 1000));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, false, 1000));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, false, 2000));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, false, 2000));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.TonePure, false, 4000));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.TonePure, false, 4000));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.NarrowBandNoise, false, 226));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.NarrowBandNoise, false, 226));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.WideBandNoise, false, 226));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.WideBandNoise, false, 226));

            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Reflex, StimulusType.CustomBandNoise, false, 226));
            m_viewModels.Add(new ReflexFormViewModel(SelectedDeviceTypeViewModel, earSide, ReflexMode.Contralateral, StimulusType.CustomBandNoise, false, 226));

            RegisterPropertyChanged();
        }

        /// <summary>
        /// Unsubscribing first means a row already in the collection is never subscribed twice when
        /// this method runs again.
        /// </summary>
        private void RegisterPropertyChanged()
        {
            foreach (FormViewModel item in m_viewModels)
            {
                item.PropertyChanged -= Viewmodel_PropertyChanged;
                item.PropertyChanged += Viewmodel_PropertyChanged;
            }
        }

        protected virtual void OnPropertySyncRequested(string propertyName = null)
        {
            // CollectionView is assigned by AddModels in the constructor, so it is set here;
            // CurrentItem can still be null when no row is current.
            PropertySyncRequested?.Invoke(CollectionView.CurrentItem, new PropertyChangedEventArgs(propertyName));
        }
    }
}
