/*
 * Splits one Items collection into two views over the same source: visible items sorted by Index
 * and hidden items sorted by Data. CreateCollections must run first, because both views are null
 * until then. When live shaping is available the views re-filter and re-sort on their own, and
 * RefreshCollections skips the manual refresh. LockedItems only takes part in the IsEditing
 * propagation.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.UserControls
{
    public class VisibilityListStackViewModel : BaseViewModel
    {
        #region Fields / Properties
        private CollectionViewSource m_topCollectionViewSource;
        private CollectionViewSource m_bottomCollectionViewSource;
        private bool m_editing;
        #endregion

        #region Public Properties
        public ObservableCollection<VisibilityItemViewModel> Items { get; } = new ObservableCollection<VisibilityItemViewModel>();
        public ObservableCollection<VisibilityItemViewModel> LockedItems { get; } = new ObservableCollection<VisibilityItemViewModel>();
        public ICollectionView VisibleItems => m_topCollectionViewSource?.View;
        public ICollectionView InvisibleItems => m_bottomCollectionViewSource?.View;
        /// <summary>
        /// True while fewer than five items are visible; false when no view exists yet, because
        /// null &lt; 5 is false.
        /// </summary>
        public bool CanAddVisibleItems => VisibleItems?.OfType<VisibilityItemViewModel>().Count() < 5;
        public bool IsLiveShaping => VisibleItems is ICollectionViewLiveShaping && InvisibleItems is ICollectionViewLiveShaping;

        public bool IsEditing
        {
            get => m_editing;
            set
            {
                // Raises the notification and pushes the flag to every item even when the value is
                // unchanged.
                m_editing = value;
                OnPropertyChanged(nameof(IsEditing));

                Items.ForEach(i => i.IsEditing = m_editing);
                LockedItems.ForEach(i => i.IsEditing = m_editing);
            }
        }
        #endregion

        #region Public Methods
        public void CreateCollections()
        {
            // Two separate sources over the same Items, so each view keeps its own filter and sort
            // order.
            m_topCollectionViewSource = new CollectionViewSource { Source = Items };
            m_bottomCollectionViewSource = new CollectionViewSource { Source = Items };

            VisibleItems.Filter = x => ((VisibilityItemViewModel)x).IsVisible;
            InvisibleItems.Filter = x => !((VisibilityItemViewModel)x).IsVisible;

            VisibleItems.SortDescriptions.Add(new SortDescription(nameof(VisibilityItemViewModel.Index), ListSortDirection.Ascending));
            InvisibleItems.SortDescriptions.Add(new SortDescription(nameof(VisibilityItemViewModel.Data), ListSortDirection.Ascending));

            // Live filtering and sorting are set up only when both views support live shaping;
            // IsLiveShaping then tells RefreshCollections to skip its manual refresh.
            if (VisibleItems is ICollectionViewLiveShaping collectionViewLiveShaping1
                && InvisibleItems is ICollectionViewLiveShaping collectionViewLiveShaping2)
            {
                if (collectionViewLiveShaping1.CanChangeLiveFiltering)
                {
                    collectionViewLiveShaping1.LiveFilteringProperties.Add(nameof(VisibilityItemViewModel.IsVisible));
                    collectionViewLiveShaping1.IsLiveFiltering = true;
                }

                if (collectionViewLiveShaping1.CanChangeLiveSorting)
                {
                    collectionViewLiveShaping1.LiveSortingProperties.Add(nameof(VisibilityItemViewModel.Index));
                    collectionViewLiveShaping1.IsLiveSorting = true;
                }

                if (collectionViewLiveShaping2.CanChangeLiveFiltering)
                {
                    collectionViewLiveShaping2.LiveFilteringProperties.Add(nameof(VisibilityItemViewModel.IsVisible));
                    collectionViewLiveShaping2.IsLiveFiltering = true;
                }

                if (collectionViewLiveShaping2.CanChangeLiveSorting)
                {
                    collectionViewLiveShaping2.LiveSortingProperties.Add(nameof(VisibilityItemViewModel.Data));
                    collectionViewLiveShaping2.IsLiveSorting = true;
                }

                OnPropertyChanged(nameof(IsLiveShaping));
            }

            VisibleItems.CollectionChanged += (sender, eventArgs) =>
            {
                OnPropertyChanged(nameof(CanAddVisibleItems));
                // A newly shown item still holding the short.MaxValue marker gets the visible
                // count, which already includes itself: with three visible items, the added one
                // gets Index 4 and sorts last.
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                    eventArgs.NewItems.OfType<VisibilityItemViewModel>().Where(item => short.MaxValue == item.Index).ForEach(item => item.Index = VisibleItems.OfType<VisibilityItemViewModel>().Count());
            };

            // Items added to the list take on the current editing mode.
            Items.CollectionChanged += (sender, eventArgs) =>
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                    eventArgs.NewItems.OfType<VisibilityItemViewModel>().ForEach(v => v.IsEditing = IsEditing);
            };
        }

        public void RefreshCollections()
        {
            // Inv: updating the CollectionViewSource while it updates itself results in a COM exception (likely due to some race condition) - live shaping collections update on their own
            if (IsLiveShaping)
            {
                return;
            }

            // Re-runs the filter and sort on both views when they cannot update live.
            VisibleItems.Refresh();
            InvisibleItems.Refresh();
        }
        #endregion
    }
}
