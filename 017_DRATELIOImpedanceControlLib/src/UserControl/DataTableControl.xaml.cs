/*
 * ItemsControl whose visual layout comes from the XAML that InitializeComponent loads. It adds a
 * TableForeground brush property for that markup or its callers to bind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DRATELIO.ImpedanceControlLib.UserControls
{
	public partial class DataTableControl : ItemsControl
	{
		public DataTableControl()
		{
			this.InitializeComponent();
		}

		public SolidColorBrush TableForeground
		{
			get => (SolidColorBrush)this.GetValue(TableForegroundProperty);
			set => this.SetValue(TableForegroundProperty, value);
		}

		/// <summary>
		/// With no metadata given, the default is null until a brush is set.
		/// </summary>
		public static readonly DependencyProperty TableForegroundProperty =
			DependencyProperty.Register("TableForeground", typeof(SolidColorBrush), typeof(DataTableControl));
	}
}
