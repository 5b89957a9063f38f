/*
 * Code-behind for a XAML user control that only loads its markup.
 */
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.ViewModes
{
	/// <summary>
	/// Interaction logic for StackView.xaml
	/// </summary>
	public partial class StackView : UserControl
	{
		public StackView()
		{
			InitializeComponent();
		}
	}
}
