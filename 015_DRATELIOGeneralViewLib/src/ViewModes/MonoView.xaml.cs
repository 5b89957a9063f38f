/*
 * Code-behind for a XAML user control that only loads its markup.
 */
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.ViewModes
{
	/// <summary>
	/// Interaction logic for MonoView.xaml
	/// </summary>
	public partial class MonoView : UserControl
	{
		public MonoView()
		{
			InitializeComponent();
		}
	}
}
