/*
 * Rendering view whose constructor passes the given context to its base class before loading its
 * XAML.
 */
using System.Windows;
using DRATELIO.MeasurementViewModels.Class;

namespace DRATELIO.GeneralViewLib.Rendering
{
   public partial class StackView
   {
      public StackView(object dataContext) : base(dataContext)
      {
         InitializeComponent();
      }
   }
}
