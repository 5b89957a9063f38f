/*
 * View code-behind whose only work is loading its markup in the constructor.
 */
using System.Windows.Controls;

namespace DBConverter.Views
{
	/// <summary>
	/// Interaction logic for SettingsView.xaml
	/// </summary>
	public partial class SettingsView : UserControl
	{
		public SettingsView()
		{
			this.InitializeComponent();
		}
	}
}
