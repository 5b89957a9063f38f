/*
 * Groups one ear's impedance view models into two sorted, filterable collection views, one for
 * ipsilateral and one for contralateral reflex mode, and tracks the selected entry. Ear side,
 * brush and measurement type come from the first input item. Both views start with no current
 * item, and a selection change in either view raises notifications for the combined and per-mode
 * current properties. CurrentViewModel prefers the ipsilateral selection, then the contralateral
 * one, then the first null placeholder. The stimulus filter and SelectFirstMeasurement act on both
 * views together.
 */
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    /// <summary>
    /// Combines impedance measurements of on ear with different reflex modes (ipsi/contra) to a single class.
    /// </summary>
    public class ImpedanceCollectionViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Fallback returned by CurrentViewModel when neither view has a current item; it is null
        /// if the input holds no NullImpedanceViewModel.
        /// </summary>
        private readonly ImpedanceViewModel m_firstNullImpedanceViewModel;
        private StimulusFilterEnum m_stimulusFilter = StimulusFilterEnum.All;

        #endregion

        #region Constructors

        public ImpedanceCollectionViewModel(System.Collections.Generic.IEnumerable<ImpedanceViewModel> impedanceViewModels, bool showIpsi, bool showContra)
        {
            // The input sequence is enumerated several times here and again by both views. With an
            // empty input the type falls back to Unkown, and ear side and brush stay null.
            MeasurementType = impedanceViewModels.FirstOrDefault()?.MeasurementType ?? MeasurementTypeEnum.Unkown;
            ShowIpsi = showIpsi;
            ShowContra = showContra;
            LocalizedEarSide = impedanceViewModels.FirstOrDefault()?.LocalizedEarSide;
            EarSideBrush = impedanceViewModels.FirstOrDefault()?.ColorBrush;
            // Freezing makes the brush read-only so bindings can share it without change tracking.
            // The null-conditional skips this when there is no first item.
            EarSideBrush?.Freeze();
            m_firstNullImpedanceViewModel = impedanceViewModels.OfType<NullImpedanceViewModel>().FirstOrDefault();

            IpsiViewModels = new CollectionViewSource
                             {
                                 Source = impedanceViewModels.Where(x => ReflexModeEnum.Ipsilateral == x.ReflexMode)
                             }.View;
            // Entries are ordered by stimulus type and then by frequency. The property names are
            // matched against the items at run time.
            IpsiViewModels.SortDescriptions.Add(new System.ComponentModel.SortDescription("StimulusType", System.ComponentModel.ListSortDirection.Ascending));
            IpsiViewModels.SortDescriptions.Add(new System.ComponentModel.SortDescription("Frequency", System.ComponentModel.ListSortDirection.Ascending));
            ContraViewModels = new CollectionViewSource
            {
                Source = impedanceViewModels.Where(x => ReflexModeEnum.Contralateral == x.ReflexMode)
            }.View;
            ContraViewModels.SortDescriptions.Add(new System.ComponentModel.SortDescription("StimulusType", System.ComponentModel.ListSortDirection.Ascending));
            ContraViewModels.SortDescriptions.Add(new System.ComponentModel.SortDescription("Frequency", System.ComponentModel.ListSortDirection.Ascending));
            IpsiViewModels.CurrentChanged += (s, e) =>
                                             {
                                                 OnPropertyChanged(nameof(CurrentViewModel));
                                                 OnPropertyChanged(nameof(CurrentIpsiViewModel));
                                             };
            ContraViewModels.CurrentChanged += (s, e) =>
                                               {
                                                   OnPropertyChanged(nameof(CurrentViewModel));
                                                   OnPropertyChanged(nameof(CurrentContraViewModel));
                                               };
            // Clears the first-item selection that a new collection view starts with, so nothing
            // is selected until a caller chooses an entry.
            IpsiViewModels.MoveCurrentTo(null);
            ContraViewModels.MoveCurrentTo(null);
        }

        #endregion

        #region Public Properties

        public virtual MeasurementTypeEnum MeasurementType { get; }
        public Brush EarSideBrush { get; }
        public bool ShowIpsi { get; }
        public bool ShowContra { get; }
        /// <summary>
        /// Evaluated over the filtered views, so the result depends on the current stimulus filter;
        /// this is why the filter setter raises both notifications.
        /// </summary>
        public bool HasIpsi => IpsiViewModels.OfType<ImpedanceViewModel>().Any(x => x.HasData);
        public bool HasContra => ContraViewModels.OfType<ImpedanceViewModel>().Any(x => x.HasData);
        public string LocalizedEarSide { get; }

        public string ModeTitleIpsi => LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_REFLEX_IPSI);

        public string ModeTitleContra => LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_REFLEX_CONTRA);

        /// <summary>
        /// Taken from the first reflex entry in view order, so sorting and filtering decide which
        /// protocol shows; empty when there is none.
        /// </summary>
        public string ProtocolTitleIpsi => IpsiViewModels.OfType<ReflexViewModel>().FirstOrDefault()?.Protocol ?? string.Empty;
        public string ProtocolTitleContra => ContraViewModels.OfType<ReflexViewModel>().FirstOrDefault()?.Protocol ?? string.Empty;

        public StimulusFilterEnum StimulusFilter
        {
            get => m_stimulusFilter;
            internal set
            {
                // Noise means any stimulus type other than Tone. An unlisted enum value leaves the
                // existing filters in place but is still stored and announced.
                switch (value)
                {
                    case StimulusFilterEnum.All:
                        IpsiViewModels.Filter = null;
                        ContraViewModels.Filter = null;
                        break;
                    case StimulusFilterEnum.Tone:
                        IpsiViewModels.Filter = x => StimulusType.Tone == ((ImpedanceViewModel) x).StimulusType;
                        ContraViewModels.Filter = x => StimulusType.Tone == ((ImpedanceViewModel) x).StimulusType;
                        break;
                    case StimulusFilterEnum.Noise:
                        IpsiViewModels.Filter = x => StimulusType.Tone != ((ImpedanceViewModel)x).StimulusType;
                        ContraViewModels.Filter = x => StimulusType.Tone != ((ImpedanceViewModel)x).StimulusType;
                        break;
                }

                m_stimulusFilter = value;
                OnPropertyChanged(nameof(StimulusFilter));
                OnPropertyChanged(nameof(HasIpsi));
                OnPropertyChanged(nameof(HasContra));
            }
        }

        public System.ComponentModel.ICollectionView IpsiViewModels { get; }
        public System.ComponentModel.ICollectionView ContraViewModels { get; }

        /// <summary>
        /// The ipsilateral selection wins when both views have a current item.
        /// </summary>
        public ImpedanceViewModel CurrentViewModel =>
            (ImpedanceViewModel) (IpsiViewModels.CurrentItem ?? ContraViewModels.CurrentItem) ??
            m_firstNullImpedanceViewModel;

        public ImpedanceViewModel CurrentIpsiViewModel => IpsiViewModels.CurrentItem as ImpedanceViewModel;
        public ImpedanceViewModel CurrentContraViewModel => ContraViewModels.CurrentItem as ImpedanceViewModel;

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the first item of type T, searching the ipsilateral view before the
        /// contralateral one and only in views whose Show flag is set. A hit in one view clears the
        /// other view's selection. A failed search moves that view past its last item, which leaves
        /// it with no current item. With no match in either searched view, CurrentViewModel returns
        /// the null placeholder unless a skipped view still holds a selection.
        /// </summary>
        public void SelectFirstMeasurement<T>() where T : ImpedanceViewModel
        {
            if (ShowIpsi)
            {
                IpsiViewModels.MoveCurrentToFirst();
                do
                {
                    if (IpsiViewModels.CurrentItem is T)
                    {
                        ContraViewModels.MoveCurrentToPosition(-1);
                        return;
                    }
                } while (IpsiViewModels.MoveCurrentToNext());
            }

            if (ShowContra)
            {
                ContraViewModels.MoveCurrentToFirst();
                do
                {
                    if (ContraViewModels.CurrentItem is T)
                    {
                        IpsiViewModels.MoveCurrentToPosition(-1);
                        break;
                    }
                } while (ContraViewModels.MoveCurrentToNext());
            }
        }

        #endregion
    }
}
