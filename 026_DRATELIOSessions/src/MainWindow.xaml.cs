/*
 * Builds the Sessions window on top of ModuleWindow. The constructor localizes the settings menu
 * header and hands the database to Initialize. The overrides supply three things: the window view
 * model with a dialog service, a page repository extended by the view-settings page, and a page
 * navigator. The navigator maps each measurement type to a page, and while sessions are compared
 * it also maps each session and measurement. It listens to the navigation menu and the frame and
 * shows pages through Navigate.
 */
using System.Linq;
using System.Windows.Controls;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib;
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GeneralViewLib.ViewModels;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.ObviNor.Class;
using DRATELIO.Sessions.Pages;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.Sessions
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ModuleWindow
    {
        public MainWindow(IModuleDatabase database)
        {
            InitializeComponent();
            SettingsMenuItem.Header = LanguageReader.Instance.GetString(StringIDEnum.SettingsTitle);

            Initialize(database);
        }

        /// <summary>
        /// Only opens the navigator expander; it never closes it.
        /// </summary>
        public void ShowNavigator() => NavigatorExpander.IsExpanded = true;

        protected override ModuleWindowViewModel CreateViewModel(IModuleDatabase database)
            => new MainWindowViewModel(this, database, new DialogService(OverlayMessageBox, LoadingIndicator));

        protected override ModulePageRepository CreatePageRepository()
        {
            var repository = base.CreatePageRepository();
            repository.AddModulePage(new ViewSettingsPage());
            return repository;
        }

        protected override IPageNavigator CreateNavigator()
        {
            // Keyed by each page view model's runtime type, so two view models of one type make
            // ToDictionary throw, and a missing type throws on lookup below. It also needs
            // ViewModel to exist before the navigator is created.
            var pageViewModels = ViewModel.MeasurementPageViewModels.ToDictionary(p => p.GetType());
            // One page instance serves as a measurement page, a module page and both comparison
            // pages, so all of them share its view model.
            var multiAudiometryPage = new MultiAudiometryPage { ViewModel = pageViewModels[typeof(MultiAudiometryPageViewModel)] };

            var pageRepository = new ConditionalMeasurementPageRepository(PageRepository, () => MeasurementTypeEnum.None);
            // The impedance view model's page covers the six impedance measurement types.
            pageRepository.AddMeasurementPage(new TestDataPage(pageViewModels[typeof(ImpedancePageViewModel)],
                MeasurementTypeEnum.Tympanometry, MeasurementTypeEnum.TympReflex, MeasurementTypeEnum.Reflex, MeasurementTypeEnum.ReflexDecay,
                MeasurementTypeEnum.EtfIntact, MeasurementTypeEnum.EtfPerforated));
            pageRepository.AddMeasurementPage(new TestDataPage(pageViewModels[typeof(AudiometryPageViewModel)],
                MeasurementTypeEnum.ToneAudiometry, MeasurementTypeEnum.SpeechAudiometry, MeasurementTypeEnum.QuickSinAudiometry,
                MeasurementTypeEnum.FreiburgerAudiometry, MeasurementTypeEnum.SisiAudiometry, MeasurementTypeEnum.ToneDecayAudiometry,
                MeasurementTypeEnum.AblbAudiometry, MeasurementTypeEnum.MlbAudiometry, MeasurementTypeEnum.LangenbeckAudiometry));
            pageRepository.AddMeasurementPage(multiAudiometryPage);
            pageRepository.AddModulePage(multiAudiometryPage);
            // While sessions are compared, a session and its measurements show the comparison page.
            pageRepository.AddConditionalMeasurementPage<SessionViewModel>(multiAudiometryPage, _ => ViewModel.PatientViewModel.SessionCollectionViewModel.IsComparingTests);
            pageRepository.AddConditionalMeasurementPage<MeasurementViewModel>(multiAudiometryPage, _ => ViewModel.PatientViewModel.SessionCollectionViewModel.IsComparingTests);
            pageRepository.AddMeasurementPage(new TestDataPage(pageViewModels[typeof(OaePageViewModel)], MeasurementTypeEnum.OtoacousticEmission));
            // The None type is registered too, with the no-measurement view model.
            pageRepository.AddMeasurementPage(new TestDataPage(pageViewModels[typeof(NoMeasurementPageViewModel)], MeasurementTypeEnum.None));

            // Navigate is how the navigator shows a page. The three handlers below feed it the
            // menu's changing and changed events and the frame's completed navigations.
            var navigator = new PageNavigator(pageRepository, ViewModel, Navigate);
            NavigationMenu.NavigatedItemChanging += navigator.OnNavigatedItemChanging;
            NavigationMenu.NavigatedItemChanged += navigator.OnNavigatedItemChanged;
            PageFrame.Navigated += navigator.OnNavigatedToPage;
            return navigator;
        }

        /// <summary>
        /// Shows the page in the frame; a page of the window takes the view model as its DataContext,
        /// while a measurement page keeps its page view model.
        /// </summary>
        private void Navigate(Page page, object viewModel)
        {
            if (!(page is MeasurementPage))
            {
                page.DataContext = viewModel;
            }

            // The view model also goes along as the navigation's extra data.
            PageFrame.Navigate(page, viewModel);
        }
    }
}
