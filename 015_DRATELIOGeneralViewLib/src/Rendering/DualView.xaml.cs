/*
 * Renders two measurement charts side by side from a RenderingContext. After initialization it
 * resets the stimulus filter to its default. Whenever the measurement type changes, it sets the
 * grid's vertical alignment and both charts' horizontal alignment by test type. Plain tests are
 * centred at the top, the high-frequency tone test stretches to fill, and reflex tests stretch at
 * the top.
 */
using System;

using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Rendering
{
	/// <summary>Interaction logic for DualView.xaml</summary>
	public partial class DualView : BaseView
	{
		public DualView(object dataContext) : base(dataContext)
		{
			InitializeComponent();
		}
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Runs after the base bindings are set and needs a non-null TestDataViewModel in the
			// context. The filter gets OnUnweighted when filtering is supported and Off otherwise,
			// the same values ImpedancePageViewModel uses on a reset.
			ViewModel.StimulusFilter = ViewModel.SupportsFiltering ? StimulusFilterEnum.OnUnweighted : StimulusFilterEnum.Off;
		}

		protected override void UpdateAlignments()
		{
			base.UpdateAlignments();
			switch (MeasurementType)
			{
				case MeasurementTypeEnum.Audiometry:
				case MeasurementTypeEnum.BoneConductionAudiometry:
				case MeasurementTypeEnum.Impedance:
				case MeasurementTypeEnum.ImpedanceWithoutStapedialReflex:
				case MeasurementTypeEnum.Tympanometry:
				case MeasurementTypeEnum.TympanometryPlusStapedialReflex:
				case MeasurementTypeEnum.OaeScreening:
				case MeasurementTypeEnum.OaeDiagnostic:
				case MeasurementTypeEnum.OtoacousticEmission:
				case MeasurementTypeEnum.ToneAudiometry:
				case MeasurementTypeEnum.SpeechAudiometry:
				case MeasurementTypeEnum.QuickSinAudiometry:
				case MeasurementTypeEnum.FreiburgerAudiometry:
				case MeasurementTypeEnum.SisiAudiometry:
				case MeasurementTypeEnum.ToneDecayAudiometry:
				case MeasurementTypeEnum.AblbAudiometry:
				case MeasurementTypeEnum.MlbAudiometry:
				case MeasurementTypeEnum.LangenbeckAudiometry:
					{
						MainGrid.VerticalAlignment = System.Windows.VerticalAlignment.Top;
						MeasurementViewLeft.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
						MeasurementViewRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
						break;
					}

				case MeasurementTypeEnum.AudiometryWithHighFrequencies:
					{
						MainGrid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
						MeasurementViewLeft.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
						MeasurementViewRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
						break;
					}

				case MeasurementTypeEnum.StapedialReflex:
				case MeasurementTypeEnum.AbsoluteReflex:
				case MeasurementTypeEnum.Reflex:
				case MeasurementTypeEnum.ReflexDecay:
					{
						MainGrid.VerticalAlignment = System.Windows.VerticalAlignment.Top;
						MeasurementViewLeft.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
						MeasurementViewRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
						break;
					}

				// Types without a dual layout throw InvalidEnumArgumentException, and values not
				// listed throw ArgumentOutOfRangeException. Because the callback runs from the
				// binding, a context carrying such a type makes the property change throw.
				case MeasurementTypeEnum.None:
				case MeasurementTypeEnum.SingleSample:
				case MeasurementTypeEnum.SingleTimeAveraged:
				case MeasurementTypeEnum.DualTimeAveraged:
				case MeasurementTypeEnum.DualTimeAveragedLoop:
				case MeasurementTypeEnum.Eustachian:
					throw new System.ComponentModel.InvalidEnumArgumentException(nameof(MeasurementType));
				default:
					throw new ArgumentOutOfRangeException(nameof(MeasurementType));
			}
		}
	}
}
