/*
 * Builds the view for a RenderingContext from its view mode and shows it as content, passing the
 * context to that view's constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using DRATELIO.Settings.Enums;

namespace DRATELIO.GeneralViewLib.Rendering
{
   public class RenderingView : ContentControl
   {
      public RenderingView(RenderingContext renderingContext)
      {
         switch (renderingContext.ViewMode)
         {
            case ViewModeEnum.Stack:
               Content = new StackView(renderingContext);
               break;
            case ViewModeEnum.Single:
               Content = new SingleView(renderingContext);
               break;
            // These four modes all share DualView.
            case ViewModeEnum.Dual:
            case ViewModeEnum.TympanometryReflex:
            case ViewModeEnum.Full:
            case ViewModeEnum.Tympanometry:
               Content = new DualView(renderingContext);
               break;
            case ViewModeEnum.Mono:
               Content = new MonoView(renderingContext);
               break;
            // NotSet and any unlisted value throw from the constructor, so the context needs a
            // view mode before a view is built.
            case ViewModeEnum.NotSet:
               throw new InvalidEnumArgumentException();
            default:
               throw new ArgumentOutOfRangeException();
         }
      }
   }
}
