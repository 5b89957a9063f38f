/*
 * The tree item AccordionMenu uses at every level of the menu. When it becomes a selected leaf, it
 * runs NavigationCommand with its DataContext. It offers ExpandTo, CollapseSiblings and
 * child-expansion helpers that AccordionMenu calls while navigating. ExpandAllChildren opens or
 * closes all child containers when it changes, and it keeps their Expanded events from reaching
 * the menu's accordion logic. Mouse-wheel scrolling goes to the template's ItemScrollViewer, and
 * each child container gets a Uid built from its parent's.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ObviNor.Class;

namespace DRATELIO.ObviNor.Controls.AccordionMenu
{
    public class AccordionMenuItem : TreeViewItem
    {
        /// <summary>
        /// The default is NullCommand.Instance, so an unset command is not null and AccordionMenu
        /// still treats such a leaf as navigable; only an explicit null makes it non-navigable.
        /// </summary>
        public static readonly DependencyProperty NavigationCommandProperty =
            DependencyProperty.Register("NavigationCommand", typeof(ICommand), typeof(AccordionMenuItem), new PropertyMetadata(NullCommand.Instance));

        public static readonly DependencyProperty IconTypeProperty =
            DependencyProperty.Register("IconType", typeof(Enum), typeof(AccordionMenuItem));

        public static readonly DependencyProperty NoItemsTemplateProperty =
            DependencyProperty.Register("NoItemsTemplate", typeof(DataTemplate), typeof(AccordionMenuItem));

        /// <summary>
        /// Read-only from outside; recomputed each time the visual parent changes.
        /// </summary>
        public static readonly DependencyProperty IsTopLevelItemProperty =
            DependencyProperty.Register("IsTopLevelItem", typeof(bool), typeof(AccordionMenuItem), new PropertyMetadata(false));

        public static readonly DependencyProperty ItemsCountVisibilityProperty =
            DependencyProperty.Register("ItemsCountVisibility", typeof(Visibility), typeof(AccordionMenuItem), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(AccordionMenuItem));

        /// <summary>
        /// Specifies if all children of the item are expanded
        /// </summary>
        public static readonly DependencyProperty ExpandAllChildrenProperty =
            DependencyProperty.Register("ExpandAllChildren", typeof(bool), typeof(AccordionMenuItem), new PropertyMetadata(false, OnExpandAllChildrenChanged));

        ///<value>Specifies if a child is selected when the item is expanded</value>
        public static readonly DependencyProperty SelectChildOnExpansionProperty =
            DependencyProperty.Register("SelectChildOnExpansion", typeof(bool), typeof(AccordionMenuItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsFullViewProperty =
            DependencyProperty.Register("IsFullView", typeof(bool), typeof(AccordionMenuItem), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowArrowProperty =
            DependencyProperty.Register("ShowArrow", typeof(bool), typeof(AccordionMenuItem), new PropertyMetadata(true));


        /// <summary>
        /// The ItemScrollViewer part from the template; it is null until OnApplyTemplate runs, or
        /// if the template has no such part.
        /// </summary>
        private ScrollViewer m_scrollViewer;
        /// <summary>
        /// Incremented for every child container created, so each child Uid within this parent gets
        /// its own suffix.
        /// </summary>
        private int m_itemCounter;


        static AccordionMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AccordionMenuItem), new FrameworkPropertyMetadata(typeof(AccordionMenuItem)));
        }

        public AccordionMenuItem()
        {
            // Selected bubbles, so this handler also sees child selections; the IsSelected and
            // HasItems checks make it act only when this item is the selected leaf.
            Selected += AccordionMenuItem_Selected;
            PreviewMouseWheel += AccordionMenuItem_PreviewMouseWheel;
            // Registered with handledEventsToo, so it runs even after a deeper item has already
            // marked the event handled.
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnTreeViewItemExpanded), true);
        }


        public bool ExpandAllChildren
        {
            get { return (bool)GetValue(ExpandAllChildrenProperty); }
            set { SetValue(ExpandAllChildrenProperty, value); }
        }

        public bool SelectChildOnExpansion
        {
            get { return (bool)GetValue(SelectChildOnExpansionProperty); }
            set { SetValue(SelectChildOnExpansionProperty, value); }
        }

        public bool IsFullView
        {
            get { return (bool)GetValue(IsFullViewProperty); }
            set { SetValue(IsFullViewProperty, value); }
        }

        public bool ShowArrow
        {
            get { return (bool)GetValue(ShowArrowProperty); }
            set { SetValue(ShowArrowProperty, value); }
        }

        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }

        public Visibility ItemsCountVisibility
        {
            get { return (Visibility)GetValue(ItemsCountVisibilityProperty); }
            set { SetValue(ItemsCountVisibilityProperty, value); }
        }

        public bool IsTopLevelItem
        {
            get => (bool)GetValue(IsTopLevelItemProperty);
            private set => SetValue(IsTopLevelItemProperty, value);
        }

        public Enum IconType
        {
            get => (Enum)GetValue(IconTypeProperty);
            set => SetValue(IconTypeProperty, value);
        }

        public DataTemplate NoItemsTemplate
        {
            get => (DataTemplate)GetValue(NoItemsTemplateProperty);
            set => SetValue(NoItemsTemplateProperty, value);
        }

        public ICommand NavigationCommand
        {
            get { return (ICommand)GetValue(NavigationCommandProperty); }
            set { SetValue(NavigationCommandProperty, value); }
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_scrollViewer = (ScrollViewer)Template.FindName("ItemScrollViewer", this);
        }

        private static void OnExpandAllChildrenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Turning the flag on expands every generated child. Turning it off collapses them all
            // except the parent of the menu's NavigatedItemContainer, so the branch holding the
            // navigated item stays open.
            AccordionMenuItem itemContainer = (AccordionMenuItem)d;

            if ((bool)e.NewValue)
            {
                itemContainer.ExpandCollapseChildren(true);
            }
            else
            {
                AccordionMenu accordionMenu = itemContainer.FindVisualParent<AccordionMenu>();
                ItemsControl itemsControl = ItemsControl.ItemsControlFromItemContainer(accordionMenu.NavigatedItemContainer);
                itemContainer.ExpandCollapseChildren(false, itemsControl as AccordionMenuItem);
            }
        }

        private void AccordionMenuItem_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by the raw wheel delta, so one notch of 120 moves the offset by 120, and a
            // forward roll gives a positive delta and scrolls up. The event is always handled,
            // even with no scroll viewer part, so the wheel never reaches outer scroll viewers.
            m_scrollViewer?.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Second and later clicks are swallowed in the preview phase, so the TreeViewItem's
            // default double-click handling, such as toggling expansion, never sees them.
            if (1 < e.ClickCount)
            {
                e.Handled = true;
            }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // True only when the items control that generated this container is the AccordionMenu
            // itself, i.e. for root items.
            IsTopLevelItem = ItemsControl.ItemsControlFromItemContainer(this) is AccordionMenu;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Example: under a parent whose Uid is "Menu", the first two children get "Menu_0" and
            // "Menu_1"; the counter never resets, so regenerated containers get new suffixes.
            AccordionMenuItem subItemContainer = new AccordionMenuItem { Uid = $"{Uid}_{m_itemCounter++}" };
            return subItemContainer;
        }

        /// <summary>
        /// Stops the expansion from bubbling up when the ExpandAllChildren-Flag of the parent is set to true
        /// </summary>
        private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            // Every ancestor item runs this check as the event bubbles, so one ancestor whose
            // parent has ExpandAllChildren is enough to hide the expansion from AccordionMenu,
            // which listens without handledEventsToo.
            if ((ItemsControl.ItemsControlFromItemContainer(this) is AccordionMenuItem menuItem) && menuItem.ExpandAllChildren)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up through the parent containers, opening each one, and stops at the first parent
        /// that is not an AccordionMenuItem; the item itself is not expanded. Each ancestor that
        /// was closed raises Expanded, which reaches AccordionMenu.OnTreeViewItemExpanded like a
        /// user expansion.
        /// </summary>
        internal void ExpandTo()
        {
            ItemsControl parentItemContainer = ItemsControl.ItemsControlFromItemContainer(this);
            while (parentItemContainer is AccordionMenuItem navigationMenuItem)
            {
                navigationMenuItem.IsExpanded = true;
                parentItemContainer = ItemsControl.ItemsControlFromItemContainer(parentItemContainer);
            }
        }

        /// <summary>
        /// Only children whose containers are already generated are changed; excludedItem, if
        /// given, keeps its current state.
        /// </summary>
        private void ExpandCollapseChildren(bool expand, AccordionMenuItem excludedItem = null)
        {
            foreach (object item in Items)
            {
                if ((ItemContainerGenerator.ContainerFromItem(item) is AccordionMenuItem itemContainer) && !itemContainer.Equals(excludedItem))
                {
                    itemContainer.IsExpanded = expand;
                }
            }
        }

        private void ExpandCollapseSiblings(bool expand)
        {
            ItemsControl parentItemsControl = ItemsControl.ItemsControlFromItemContainer(this);
            // Uses the parent's generator, so only siblings that have containers change.
            foreach (object item in parentItemsControl.Items)
            {
                if ((parentItemsControl.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem itemContainer) && !itemContainer.Equals(this))
                {
                    itemContainer.IsExpanded = expand;
                }
            }
            // When the parent is the AccordionMenu, this makes ArrangeOverride work out the open
            // item's height cap again after the siblings collapse.
            parentItemsControl.InvalidateArrange();
        }

        public void CollapseSiblings()
        {
            ExpandCollapseSiblings(false);
        }

        private void AccordionMenuItem_Selected(object sender, RoutedEventArgs e)
        {
            // The same DataContext is passed to both CanExecute and Execute; if CanExecute returns
            // false, selecting the leaf does nothing more.
            if (IsSelected && !HasItems && NavigationCommand != null && NavigationCommand.CanExecute(DataContext))
            {
                NavigationCommand.Execute(DataContext);
            }
        }
    }
}
