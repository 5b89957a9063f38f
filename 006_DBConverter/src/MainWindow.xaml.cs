/*
 * Main window code-behind: it builds the dialog service from named controls, sets the view model,
 * and disposes that view model when the window closes.
 */
using DRATELIO.ObviNor.Class;
using DRATELIO.ViewModelsLib.Interface;
using DBConverter.ViewModels;
using DBConverter.Views;

namespace DBConverter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
	public MainWindow(DRATELIO.DataManagement.Interface.IModuleDatabase moduleDatabase)
        {
            // Must come first: the generated `Connect` assigns `OverlayMessageBox` and
            // `LoadingIndicator`, which the next line uses.
            InitializeComponent();

            IDialogService dialogService = new DialogService(OverlayMessageBox, LoadingIndicator);
            DataContext = new MainWindowViewModel(moduleDatabase, dialogService);

            SkinManager.SkinId = SkinIdEnum.Dark;
        }

        protected override void OnClosed(System.EventArgs e)
        {
            (DataContext as MainWindowViewModel)?.Dispose();
            // The view model is disposed before the base close handling runs.
            base.OnClosed(e);
        }
    }
}
