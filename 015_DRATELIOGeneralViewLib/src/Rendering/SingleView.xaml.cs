/*
 * Single-view layout that passes its context to the base class and, on top of the base alignment,
 * aligns the main grid by measurement type. One group of types centres the grid horizontally and
 * another stretches it, and both align it to the top. Types listed as unsupported throw
 * InvalidEnumArgumentException, and any value not listed throws ArgumentOutOfRangeException.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Rendering
{
   public partial class SingleView
   {
      public SingleView(object dataContext) : base(dataContext)
      {
         InitializeComponent();
      }

      protected override void UpdateAlignments()
      {
         // The base runs first, so the settings below win over anything it sets on the same
         // properties.
         base.UpdateAlignments();

         switch (MeasurementType)
         {
            case MeasurementTypeEnum.NotSet:
            case MeasurementTypeEnum.Aurical:
            case MeasurementTypeEnum.AudiometerCalibration:
            case MeasurementTypeEnum.BoneHearingAid:
            case MeasurementTypeEnum.BoneHearingAid2:
            case MeasurementTypeEnum.Mri:
            case MeasurementTypeEnum.OAE:
            case MeasurementTypeEnum.Outscreen:
            case MeasurementTypeEnum.Rare:
            case MeasurementTypeEnum.SoundfieldAudiometry:
            case MeasurementTypeEnum.StapediusReflex:
               // These types have no single-view layout, so trying to lay one out here fails.
               throw new InvalidEnumArgumentException(nameof(MeasurementType));

            case MeasurementTypeEnum.SisiMcm:
            case MeasurementTypeEnum.Tonal:
            case MeasurementTypeEnum.TwinMode:
            case MeasurementTypeEnum.SisiAudiometry:
            case MeasurementTypeEnum.ToneDecayAudiometry:
            case MeasurementTypeEnum.AblbAudiometry:
            case MeasurementTypeEnum.MlbAudiometry:
            case MeasurementTypeEnum.LangenbeckAudiometry:
               MainGrid.HorizontalAlignment = HorizontalAlignment.Center;
               MainGrid.VerticalAlignment = VerticalAlignment.Top;
               break;

            case MeasurementTypeEnum.Logoaudiometry:
            case MeasurementTypeEnum.QuickSinAudiometry:
            case MeasurementTypeEnum.FreiburgerAudiometry:
            case MeasurementTypeEnum.ReflexDecay:
            case MeasurementTypeEnum.ReflexThreshold:
               // Stretch lets the grid fill the available width, while the first group stays
               // centred at its own width.
               MainGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
               MainGrid.VerticalAlignment = VerticalAlignment.Top;
               break;

            default:
               // Reached by any value missing from the groups above, so each new measurement type
               // must be added to one of them.
               throw new ArgumentOutOfRangeException(nameof(MeasurementType));
         }
      }
   }
}
