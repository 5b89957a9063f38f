/*
 * A tree menu that keeps the item the user last navigated to apart from the TreeView's passing
 * selection, and lets listeners veto a change. Selected and Expanded events bubbling up from
 * AccordionMenuItem containers reach two handlers, which raise NavigatedItemChanging with a
 * cancellable argument. On cancel they put the earlier selection or expansion back through
 * ChangeSelection and ChangeExpansion, whose own events are ignored through guard flags. An
 * accepted leaf selection updates NavigatedItem and NavigatedItemContainer and raises
 * NavigatedItemChanged with the old and new items. ArrangeOverride caps the open item's height so
 * the menu fits its arranged size.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.Controls.AccordionMenu
{
    using DRATELIO.ObviNor.Class;
    using DRATELIO.ViewModelsLib;
    using System;
    using System.Linq;

    public class AccordionMenu : TreeView
    {
        /// <summary>
        /// Container of the last accepted navigation target; it changes only when a leaf selection
        /// is accepted, not when the TreeView selection moves during a prompt or a cancelled
        /// change.
        /// </summary>
        public static readonly DependencyProperty NavigatedItemContainerProperty =
            DependencyProperty.Register("NavigatedItemContainer", typeof(AccordionMenuItem), typeof(AccordionMenu));

        /// <summary>
        /// The data item that goes with NavigatedItemContainer, copied from SelectedItem on
        /// acceptance; its earlier value becomes the OldValue of NavigatedItemChanged.
        /// </summary>
        public static readonly DependencyProperty NavigatedItemProperty =
            DependencyProperty.Register("NavigatedItem", typeof(object), typeof(AccordionMenu));

        /// <summary>
        /// Set while ChangeSelection rewrites IsSelected, so the Selected events this causes are
        /// ignored by OnTreeViewItemSelected.
        /// </summary>
        private bool m_reselecting;
        /// <summary>
        /// Set while ChangeExpansion rewrites IsExpanded, so OnTreeViewItemExpanded returns at once
        /// for the events this causes.
        /// </summary>
        private bool m_reexpanding;
        /// <summary>
        /// Set only during the NavigatedItemChanging call, so a selection made by a listener does
        /// not start a nested prompt.
        /// </summary>
        private bool m_selectionPrompting;


        static AccordionMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AccordionMenu), new FrameworkPropertyMetadata(typeof(AccordionMenu)));
        }

        public AccordionMenu()
        {
            // The handlers sit on the menu, so Selected and Expanded from items at any depth
            // bubble here, and OriginalSource tells which item raised them.
            AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(OnTreeViewItemSelected));
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnTreeViewItemExpanded));
        }


        public event NavigationMenuCancelEventHandler NavigatedItemChanging;

        public event RoutedPropertyChangedEventHandler<object> NavigatedItemChanged;


        public AccordionMenuItem NavigatedItemContainer
        {
            get => (AccordionMenuItem)GetValue(NavigatedItemContainerProperty);
            private set => SetValue(NavigatedItemContainerProperty, value);
        }

        public object NavigatedItem
        {
            get => GetValue(NavigatedItemProperty);
            private set => SetValue(NavigatedItemProperty, value);
        }


        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AccordionMenuItem();
        }

        /// <summary>
        /// Gives the single expanded, visible container whatever height the other containers leave.
        /// Example: an arranged height of 600 and two other containers of ActualHeight 40 give
        /// MaxHeight 520. Only containers of Items that are AccordionMenuItem instances are examined.
        /// A height is subtracted only while the remainder is still larger than it. If several
        /// containers are expanded, the last one in order gets the cap.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            AccordionMenuItem expandedItemContainer = null;
            Size arrangeSize = base.ArrangeOverride(arrangeBounds);
            double sumChildrenHeight = arrangeSize.Height;

            foreach (AccordionMenuItem itemContainer in Items.Cast<object>().Select(i => ItemContainerGenerator.ContainerFromItem(i)).OfType<AccordionMenuItem>())
            {
                if (itemContainer.IsExpanded && itemContainer.IsVisible)
                {
                    expandedItemContainer = itemContainer;
                }
                else if (sumChildrenHeight > itemContainer.ActualHeight)
                {
                    sumChildrenHeight -= itemContainer.ActualHeight;
                }
            }

            if (expandedItemContainer != null)
            {
                expandedItemContainer.MaxHeight = sumChildrenHeight;
            }

            return arrangeSize;
        }

        protected virtual void OnTreeViewItemSelected(object sender, RoutedEventArgs eventArgs)
        {
            // Selections caused by ChangeSelection, or by a listener during the prompt, must not
            // count as new navigation.
            if (m_reselecting || m_selectionPrompting)
            {
                return;
            }
            // Only leaves that have a command count as navigation targets; any other selection
            // goes to the else branch, which moves the selection back onto the navigated
            // container.
            if (eventArgs.OriginalSource is AccordionMenuItem targetItemContainer && !targetItemContainer.HasItems && targetItemContainer.NavigationCommand != null)
            {
                // Captured before anything changes, so it can be reported as the old value.
                object item = NavigatedItem;
                ItemsControl fromItemsControl = ItemsControl.ItemsControlFromItemContainer(NavigatedItemContainer);
                ItemsControl toItemsControl = ItemsControl.ItemsControlFromItemContainer(targetItemContainer);

                // The prompt is skipped when the selection already equals the navigated item, or
                // when the old container has left its items control; in that case the change goes
                // ahead without asking.
                if (!SelectedItem.Equals(NavigatedItem) && (NavigatedItemContainer == null || fromItemsControl != null))
                {
                    // IsParentChanging is true when the old and new items have different parents
                    // or either parent is unknown. IsReselecting is true when something was
                    // already navigated. IsNavigatingInto is true when the target lies directly
                    // inside the navigated container.
                    bool parentChanging = fromItemsControl == null || toItemsControl == null || !fromItemsControl.Equals(toItemsControl);
                    bool reselecting = item != null;
                    bool navigatingInto = NavigatedItemContainer?.Equals(toItemsControl) ?? false;
                    NavigationMenuCancelEventArgs changing = new NavigationMenuCancelEventArgs
                    {
                        IsParentChanging = parentChanging,
                        IsReselecting = reselecting,
                        IsNavigatingInto = navigatingInto
                    };

                    m_selectionPrompting = true;
                    NavigatedItemChanging?.Invoke(this, changing);
                    m_selectionPrompting = false;

                    // On cancel the target is deselected and the earlier container reselected; the
                    // event is marked handled so it stops bubbling, and focus returns to the menu.
                    if (changing.Cancel)
                    {
                        ChangeSelection(targetItemContainer, NavigatedItemContainer);

                        eventArgs.Handled = true;
                        Focus();
                        return;
                    }
                }

                // The old container is cleared first so only one navigated item stays selected.
                if (NavigatedItemContainer != null)
                {
                    NavigatedItemContainer.IsSelected = false;
                }
                NavigatedItem = SelectedItem;
                NavigatedItemContainer = targetItemContainer;
                // ExpandTo opens every ancestor so the new target can be seen.
                NavigatedItemContainer.ExpandTo();
                if (NavigatedItemContainer.SelectChildOnExpansion)
                {
                    if (!NavigatedItemContainer.HasItems)
                        NavigatedItemContainer.IsExpanded = true;
                }

                // Raised after both properties are set, so handlers see the new state.
                NavigatedItemChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(item, NavigatedItem));
            }
            else
            {
                // If the navigated container has been detached from the tree, the selection is
                // left where it is rather than restored onto that container.
                if (NavigatedItemContainer != null && ItemsControl.ItemsControlFromItemContainer(NavigatedItemContainer) == null)
                {
                    return;
                }
                // A target that cannot be navigated to is deselected and the navigated container
                // reselected, so the selection never rests on a branch header.
                ChangeSelection(eventArgs.OriginalSource as AccordionMenuItem, NavigatedItemContainer);
                m_reselecting = false;
            }
        }

        protected virtual void OnTreeViewItemExpanded(object sender, RoutedEventArgs eventArgs)
        {
            if (m_reexpanding)
            {
                return;
            }
            if (eventArgs.OriginalSource is AccordionMenuItem targetItemContainer)
            {
                // fromItemsControl is the parent of the item being expanded; toItemsControl is the
                // parent of the navigated container, and it is null when nothing is navigated or
                // that container is detached.
                ItemsControl fromItemsControl = ItemsControl.ItemsControlFromItemContainer(targetItemContainer);
                ItemsControl toItemsControl = ItemsControl.ItemsControlFromItemContainer(NavigatedItemContainer);

                // The prompt runs when nothing is navigated yet, or when the navigated container
                // is still attached.
                if (NavigatedItemContainer == null || toItemsControl != null)
                {
                    // Compares the navigated item's parent with the item being expanded, so
                    // opening the branch that already holds the navigated item reports false.
                    // IsReselecting is true for nested branches that have children.
                    bool parentChanging = toItemsControl == null || !toItemsControl.Equals(targetItemContainer);
                    bool reselecting = !targetItemContainer.IsTopLevelItem && targetItemContainer.HasItems;
                    NavigationMenuCancelEventArgs changing = new NavigationMenuCancelEventArgs
                    {
                        IsParentChanging = parentChanging,
                        IsReselecting = reselecting
                    };

                    NavigatedItemChanging?.Invoke(this, changing);

                    if (changing.Cancel)
                    {
                        // On cancel the newly expanded item is collapsed again, and the branch
                        // holding the navigated item is selected and opened with its ancestors.
                        ChangeExpansion(targetItemContainer, toItemsControl as AccordionMenuItem);

                        eventArgs.Handled = true;
                        Focus();
                        return;
                    }
                }

                targetItemContainer.ExpandTo();
                if (targetItemContainer.SelectChildOnExpansion)
                {
                    // With SelectChildOnExpansion, the first MenuItemViewModel child is selected
                    // unless one already is; children of other types are not considered.
                    if (targetItemContainer.HasItems && targetItemContainer.Items.OfType<MenuItemViewModel>().Any() && !targetItemContainer.Items.OfType<MenuItemViewModel>().Any(a => a.IsSelected))
                    {
                        targetItemContainer.Items.OfType<MenuItemViewModel>().First().IsSelected = true;
                    }
                }
                // Siblings are collapsed for top-level items and for children of a parent without
                // ExpandAllChildren, so only one branch stays open at each such level.
                if (fromItemsControl is AccordionMenu || fromItemsControl is AccordionMenuItem fromParentItemContainer && !fromParentItemContainer.ExpandAllChildren)
                {
                    targetItemContainer.CollapseSiblings();
                }
            }
        }


        private void InvokeDeferred(Action action)
        {
            void onLayoutUpdated(object sender, EventArgs e)
            {
                LayoutUpdated -= onLayoutUpdated;
                action();
            }

            LayoutUpdated += onLayoutUpdated;
        }

        /// <summary>
        /// Deselects fromItemContainer and reselects toItemContainer, with m_reselecting set so the
        /// Selected events that follow are ignored.
        /// </summary>
        private void ChangeSelection(AccordionMenuItem fromItemContainer, AccordionMenuItem toItemContainer)
        {
            m_reselecting = true;
            if (fromItemContainer != null)
            {
                fromItemContainer.IsSelected = false;
            }
            if (toItemContainer != null)
            {
                // Setting false first makes the true assignment a real change, so the item raises
                // Selected again even if it was already marked selected.
                toItemContainer.IsSelected = false;
                toItemContainer.IsSelected = true;
            }
            m_reselecting = false;
        }

        /// <summary>
        /// Collapses fromItemContainer and selects and reveals toItemContainer, with m_reexpanding
        /// set so the nested Expanded events are ignored.
        /// </summary>
        private void ChangeExpansion(AccordionMenuItem fromItemContainer, AccordionMenuItem toItemContainer)
        {
            m_reexpanding = true;
            if (fromItemContainer != null)
            {
                fromItemContainer.IsExpanded = false;
            }
            if (toItemContainer != null)
            {
                toItemContainer.IsSelected = true;
                toItemContainer.ExpandTo();
            }
            m_reexpanding = false;
        }
    }
}
