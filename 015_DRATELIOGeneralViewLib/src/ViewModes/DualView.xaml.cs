/*
 * Shows two measurement charts side by side and chooses their horizontal alignment from the test
 * data model's measurement type on each DataContext change. Plain tests are centred, and reflex
 * and high-frequency tone tests are stretched. Types not listed keep the previous alignments.
 */
using System.Windows;
using System.Windows.Controls;

using DRATELIO.GeneralViewLib.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.ViewModes
{
	/// <summary>
	/// Interaction logic for DualView.xaml
	/// </summary>
	public partial class DualView : BaseView
	{
		public DualView()
			: base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A null ViewModel returns early and also skips the base handler. Otherwise, alignments
		/// are applied before the base handler runs.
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
				case MeasurementTypeEnum.Impedance:
				case MeasurementTypeEnum.ImpedanceWithoutStapedialReflex:
				case MeasurementTypeEnum.Tympanometry:
				case MeasurementTypeEnum.TympanometryPlusStapedialReflex:
				case MeasurementTypeEnum.BoneConductionAudiometry:
				case MeasurementTypeEnum.OaeScreening:
				case MeasurementTypeEnum.OaeDiagnostic: {
					MeasurementViewLeft.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					MeasurementViewRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					break;
				}
				case MeasurementTypeEnum.StapedialReflex:
				case MeasurementTypeEnum.AbsoluteReflex:
				case MeasurementTypeEnum.AudiometryWithHighFrequencies: {
					MeasurementViewLeft.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					MeasurementViewRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
					break;
				}
			}
		}
	}
}
