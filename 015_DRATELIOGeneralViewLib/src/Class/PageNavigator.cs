/*
 * Connects a navigation menu to page navigation. Menu changes are resolved through the
 * PageRepository to a page, which is passed to the injected navigate action with the selected item
 * as extra data. After navigation, OnNavigatedToPage updates the window view model's current page
 * and reports a screen view to the tracker. OnNavigatedItemChanging can veto a change by prompting
 * the user.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GeneralViewLib.ViewModels;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.ObviNor.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Class
{
  public class PageNavigator : IPageNavigator
  {
    public PageNavigator( PageRepository pageRepository, ModuleWindowViewModel viewModel, Action<Page, object> navigateAction )
    {
      PageRepository = pageRepository;
      ViewModel      = viewModel;
      NavigateAction = navigateAction;
    }

    protected PageRepository PageRepository { get; }
    protected ModuleWindowViewModel ViewModel { get; }
    protected Action<Page, object> NavigateAction { get; }

    public void OnNavigatedItemChanging( object sender, NavigationMenuCancelEventArgs e )
    {
      var currentPageViewModel = ViewModel?.CurrentPageViewModel;
      // Example: reselecting while a measurement page is current and the parent stays the same, or
      // navigating into a child of it, never prompts. Any other reselection asks the window view
      // model, and only a Cancel answer vetoes the change.
      var isReselectingParent = !e.IsParentChanging && currentPageViewModel is MeasurementPageViewModel;
      var isNavigatingChild = e.IsNavigatingInto && currentPageViewModel is MeasurementPageViewModel;
      if ( e.IsReselecting && !(isReselectingParent || isNavigatingChild ) )
      {
        e.Cancel = ViewModel?.PromptToLeavePage() == MessageBoxResult.Cancel;
      }
    }

    public void OnNavigatedItemChanged( object sender, RoutedPropertyChangedEventArgs<object> eventArgs )
    {
      // A key with no page gives null, which NavigateToPage ignores.
      NavigateToPage( PageRepository[ eventArgs.NewValue ], eventArgs.NewValue );
    }

    public void NavigateToPage( Page page, object viewModel = null )
    {
      if (page != null)
      {
        NavigateAction.Invoke(page, viewModel);
      }
    }

    public void NavigateToPageForViewModel(object viewModel)
    {
      if (viewModel != null)
      {
        NavigateToPage(PageRepository[ viewModel ], viewModel);
      }
      else
      {
        // A null view model falls back to the page registered for the default measurement type,
        // with that page's DataContext as extra data.
        NavigateToPage( PageRepository[ default( MeasurementTypeEnum ) ], PageRepository[ default( MeasurementTypeEnum ) ].DataContext );
      }
    }

    public void OnNavigatedToPage( object sender, NavigationEventArgs e )
    {
      switch ( e.ExtraData )
      {
        case IPageViewModel pageViewModel :
          ViewModel.CurrentPageViewModel = pageViewModel;
          TrackScreenView( pageViewModel );
          break;
        // Does not match null extra data; in that case only the command requery below runs.
        case object data :
          if ( PageRepository[ data ] is MeasurementPage measurementPage )
          {
            ViewModel.CurrentPageViewModel = (IPageViewModel) measurementPage.ViewModel;
            TrackScreenView( measurementPage.ViewModel );
          }
          else
          {
            TrackScreenView( data );
          }
          
          break;
      }
      // Makes WPF re-evaluate command CanExecute states now that the current page has changed.
      CommandManager.InvalidateRequerySuggested();
    }

    protected void TrackScreenView( object viewModel )
    {
      // Cases are tested in order, so a view model matching an earlier case is never reported by a
      // later one; NoMeasurementPageViewModel reports nothing.
      switch ( viewModel )
      {
        case SettingsPageViewModel settingsPageViewModel :
          Tracker.Instance.TrackScreenView( settingsPageViewModel.IconType.ToString() );
          break;
        case MultiAudiometryPageViewModel _ :
          Tracker.Instance.TrackScreenView( "MultiToneAudiometry" );
          break;
        case NoMeasurementPageViewModel _ :
          break;
        case MeasurementPageViewModel measurementPageViewModel :
          Tracker.Instance.TrackScreenView( measurementPageViewModel.CurrentTestDataViewModel.MeasurementFilterType.ToString() );
          break;
        case PatientViewModel _ :
          Tracker.Instance.TrackScreenView( "PatientInformation" );
          break;
        default:
          Tracker.Instance.TrackScreenView( viewModel.GetType().Name );
          break;
      }
    }
  }
}
