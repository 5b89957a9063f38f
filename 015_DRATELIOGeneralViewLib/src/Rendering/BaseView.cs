/*
 * Base class for views rendered from a RenderingContext. The constructor sets the context as
 * DataContext and registers a MeasurementTemplateSelector resource. OnInitialized binds size,
 * backdrop and measurement type to the context's properties. Whenever the bound MeasurementType
 * changes, the change callback calls UpdateAlignments, which subclasses override to align their
 * charts, while the base version does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using DRATELIO.GeneralViewLib.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Rendering
{
	/// <summary>Base class for all rendering views</summary>
	public class BaseView : ContentControl
	{
		#region Dependency Properties

		/// <summary>The <see cref="Backdrop" /> dependency property.</summary>
		public static readonly DependencyProperty BackdropProperty =
			DependencyProperty.Register(nameof(Backdrop), typeof(Brush), typeof(BaseView));

		/// <summary>
		/// Bound to RenderingContext.Backdrop in OnInitialized, and it has no change callback.
		/// </summary>
		public Brush Backdrop
		{
			get => (Brush)GetValue(BackdropProperty);
			set => SetValue(BackdropProperty, value);
		}

		/// <summary>The <see cref="MeasurementType" /> dependency property.</summary>
		public static readonly DependencyProperty MeasurementTypeProperty =
			DependencyProperty.Register(nameof(MeasurementType), typeof(MeasurementTypeEnum), typeof(BaseView), new FrameworkPropertyMetadata(default(MeasurementTypeEnum), OnMeasurementTypeChanged));

		public MeasurementTypeEnum MeasurementType
		{
			get => (MeasurementTypeEnum)GetValue(MeasurementTypeProperty);
			set => SetValue(MeasurementTypeProperty, value);
		}

		#endregion Dependency Properties

		/// <summary>
		/// The resource is added before a derived constructor calls InitializeComponent, so the
		/// derived markup can find MeasurementTemplateSelector.
		/// </summary>
		public BaseView(object dataContext)
		{
			DataContext = dataContext;
			Resources.Add("MeasurementTemplateSelector", new MeasurementTemplateSelector());
		}

		/// <summary>
		/// Is null when DataContext is null, and the cast throws if DataContext is not a
		/// RenderingContext.
		/// </summary>
		protected TestDataViewModel ViewModel => ((RenderingContext)DataContext)?.TestDataViewModel;

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// Width and Height follow the context's Resolution, so the context sets the view size
			// rather than the surrounding layout.
			this.SetBinding(WidthProperty, new Binding($"{nameof(RenderingContext.Resolution)}.{nameof(RenderingContext.Resolution.Width)}"));
			this.SetBinding(HeightProperty, new Binding($"{nameof(RenderingContext.Resolution)}.{nameof(RenderingContext.Resolution.Height)}"));
			this.SetBinding(BackdropProperty, new Binding(nameof(RenderingContext.Backdrop)));
			this.SetBinding(MeasurementTypeProperty, new Binding(nameof(RenderingContext.MeasurementType)));
		}

		/// <summary>
		/// WPF calls this only when the value actually changes, so binding to the default enum
		/// value triggers no alignment.
		/// </summary>
		private static void OnMeasurementTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
			=> ((BaseView)d).UpdateAlignments();

		protected virtual void UpdateAlignments()
		{
		}
	}
}
