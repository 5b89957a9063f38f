/*
 * Extends ListBox with three dependency properties, a column count, a reflex mode and a flag for
 * showing an ear-side title, so XAML and bindings can set them. The class itself never reads these
 * values. Each CLR wrapper only forwards to GetValue or SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ImpedanceControlLib.Controls
{
	public class ReflexModeListBox : ListBox
	{
		public int ColumnCount
		{
			get => (int)this.GetValue(ColumnCountProperty);
			set => this.SetValue(ColumnCountProperty, value);
		}

		public ReflexModeEnum ReflexMode
		{
			get => (ReflexModeEnum)this.GetValue(ReflexModeProperty);
			set => this.SetValue(ReflexModeProperty, value);
		}

		public bool ShowEarSideTitle
		{
			get => (bool)this.GetValue(ShowEarSideTitleProperty);
			set => this.SetValue(ShowEarSideTitleProperty, value);
		}

		public ReflexModeListBox()
		{
		}

		/// <summary>
		/// Unless a value is set, the column count reads as 4.
		/// </summary>
		public static readonly DependencyProperty ColumnCountProperty =
			DependencyProperty.Register(nameof(ColumnCount), typeof(int),  typeof(ReflexModeListBox),
				new FrameworkPropertyMetadata(4));


		/// <summary>
		/// Unless a value is set, the reflex mode reads as Ipsi.
		/// </summary>
		public static readonly DependencyProperty ReflexModeProperty =
			DependencyProperty.Register(nameof(ReflexMode), typeof(ReflexModeEnum), typeof(ReflexModeListBox),
				new FrameworkPropertyMetadata(ReflexModeEnum.Ipsi));


		/// <summary>
		/// With no metadata given, the default is false.
		/// </summary>
		public static readonly DependencyProperty ShowEarSideTitleProperty =
			DependencyProperty.Register(nameof(ShowEarSideTitle), typeof(bool), typeof(ReflexModeListBox));
	}
}
