/*
 * Shows one measurement chart. On each DataContext change with a non-null test data model, it sets
 * its own horizontal alignment by measurement type. Tone, Eustachian and screening emission tests
 * are centred, and time-averaged tests stretch. Other types keep the previous alignment.
 */
using System.Windows;

using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.ViewModes
{
	/// <summary>
	/// Interaction logic for SingleView.xaml
	/// </summary>
	public partial class SingleView : BaseView
	{
		public SingleView()
			: base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns before the base handler runs when ViewModel is null.
		/// </summary>
		protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			if (ViewModel == null) {
				return;
			}

			UpdateAlignments();
			base.OnDataContextChanged(sender, args);
		}

		private void UpdateAlignments()
		{
			switch (ViewModel.MeasurementType) {
				case MeasurementTypeEnum.Audiometry:
				case MeasurementTypeEnum.Eustachian:
				case MeasurementTypeEnum.OaeScreening: {
					this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					break;
				}
				case MeasurementTypeEnum.SingleTimeAveraged:
				case MeasurementTypeEnum.DualTimeAveragedLoop:
				case MeasurementTypeEnum.DualTimeAveraged: {
					this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					break;
				}
			}
		}
	}
}
