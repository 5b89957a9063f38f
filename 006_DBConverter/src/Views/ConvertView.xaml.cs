/*
 * View code-behind whose only work is loading its markup in the constructor.
 */
using System.Windows.Controls;

namespace DBConverter.Views
{
	/// <summary>
	/// Interaction logic for ConvertView.xaml
	/// </summary>
	public partial class ConvertView : UserControl
	{
		public ConvertView()
		{
			this.InitializeComponent();
		}
	}
}
