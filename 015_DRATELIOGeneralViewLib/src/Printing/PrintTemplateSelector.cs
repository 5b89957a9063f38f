/*
 * Chooses the print template for an item by its runtime view model type, from four templates set
 * through public properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Rendering;

namespace DRATELIO.GeneralViewLib.Printing
{
   public class PrintTemplateSelector : DataTemplateSelector
   {
      /// <summary>
      /// A template left unset makes the selector return null for its type.
      /// </summary>
      public DataTemplate TestDataTemplate { get; set; }
      public DataTemplate ReflexStackTemplate { get; set; }
      public DataTemplate ReflexDecayStackTemplate { get; set; }
      public DataTemplate DualSisiTemplate { get; set; }

      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         switch (item)
         {
            case TestDataViewModel _:
               return TestDataTemplate;

            case ReflexStackViewModel _:
               return ReflexStackTemplate;

            case ReflexDecayStackViewModel _:
               return ReflexDecayStackTemplate;

            case DualSisiViewModel _:
               return DualSisiTemplate;

            // Any other item, including null, throws instead of falling back to the base selector,
            // so each printed item type must have a case here.
            default:
               throw new ArgumentOutOfRangeException();
         }
      }
   }
}
