/*
 * Code-behind for the settings view; Provider is the DataContext as a SettingsViewModel, or null
 * for any other type.
 */
namespace DRATELIO.Simulation.TestDataGenerator.UserControls
{
	using System.Windows.Controls;

	using DRATELIO.Simulation.TestDataGenerator.ViewModels;

	public partial class SettingsControl : ContentControl
	{
		public SettingsControl()
		{
			this.InitializeComponent();
		}

		public SettingsViewModel Provider => this.DataContext as SettingsViewModel;
	}
}
