/*
 * Contract for page navigation: handlers for a navigation menu's cancellable and completed item
 * changes, plus navigation to a page, optionally with a view model, or by view model alone.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows;

namespace DRATELIO.ObviNor.Class
{
    public interface IPageNavigator
    {
        void OnNavigatedItemChanging(object sender, NavigationMenuCancelEventArgs e);
        void OnNavigatedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> eventArgs);
        void NavigateToPage(Page page, object viewModel = null);
        void NavigateToPageForViewModel(object viewModel);
        void OnNavigatedToPage(object sender, NavigationEventArgs e);
    }
}
