/*
 * Code-behind for a XAML user control that only loads its markup.
 */
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Rendering
{
	/// <summary>Interaction logic for DualSisiView.xaml</summary>
	public partial class DualSisiView : UserControl
	{
		public DualSisiView()
		{
			InitializeComponent();
		}
	}
}
