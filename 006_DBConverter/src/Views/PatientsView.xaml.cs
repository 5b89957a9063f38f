/*
 * View code-behind whose only work is loading its markup in the constructor.
 */
using System.Windows.Controls;

namespace DBConverter.Views
{
	/// <summary>
	/// Interaction logic for PatientsView.xaml
	/// </summary>
	public partial class PatientsView : UserControl
	{
		public PatientsView()
		{
			this.InitializeComponent();
		}
	}
}
