/*
 * Picks the WPF data template for impedance measurement view models. A single-measurement view
 * model is matched by its MeasurementType to the tympanometry, EtfIntact or EtfPerforation
 * template. A collection view model is matched to the tymp-reflex, reflex or reflex-decay
 * template. Each template is built once per selector instance with a FrameworkElementFactory and
 * reused on every call. Items of any other class yield null, so a composite selector can try its
 * other selectors, while an impedance item with an unhandled measurement type throws.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.ImpedanceControlLib.Views;
using DRATELIO.MeasurementViewModels.Impedance;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Class
{
  public class ImpedanceTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      switch (item)
      {
        case ImpedanceViewModel impedanceViewModel :
          switch(impedanceViewModel.MeasurementType)
          {
            case MeasurementTypeEnum.Tymp:
              return TympanometryDataTemplate;
            case MeasurementTypeEnum.EtfIntact:
              return EtfIntactDataTemplate;
            case MeasurementTypeEnum.EtfPerforation:
              return EtfPerforatedDataTemplate;
            default:
              // A single impedance view model with any other type, for example AcousticReflex,
              // throws InvalidEnumArgumentException instead of returning null, so callers never
              // fall through to another selector.
              throw new InvalidEnumArgumentException(nameof(impedanceViewModel.MeasurementType));
          }
        case ImpedanceCollectionViewModel impedanceCollectionViewModel :
          switch (impedanceCollectionViewModel.MeasurementType)
          {
            case MeasurementTypeEnum.TympReflex :
              return TympReflexDataTemplate;
            case MeasurementTypeEnum.AcousticReflex :
              return ReflexDataTemplate;
            case MeasurementTypeEnum.AcousticReflexDecay :
              return ReflexDecayDataTemplate;
            default:
              throw new InvalidEnumArgumentException(nameof(impedanceCollectionViewModel.MeasurementType));
          }
      }
      // Reached only for items that are neither impedance class, including null.
      return null;
    }

    private DataTemplate TympanometryDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof( TympanometryViewModel ),
        VisualTree = new FrameworkElementFactory( typeof( TympanometryView ) )
      };

    private DataTemplate EtfIntactDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof( EtfIntactViewModel ),
        VisualTree = new FrameworkElementFactory( typeof( EtfIntactView ) )
      };

    private DataTemplate EtfPerforatedDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof( EtfPerforatedViewModel ),
        VisualTree = new FrameworkElementFactory( typeof( EtfPerforatedView ) )
      };

    private DataTemplate TympReflexDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof( TympReflexCollectionViewModel ),
        VisualTree = new FrameworkElementFactory( typeof( TympReflexView ) )
      };

    /// <summary>
    /// Shares its DataType with ReflexDecayDataTemplate; SelectTemplate tells the two apart only by
    /// MeasurementType.
    /// </summary>
    private DataTemplate ReflexDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof( ImpedanceCollectionViewModel ),
        VisualTree = new FrameworkElementFactory( typeof( ReflexView ) )
      };

    private DataTemplate ReflexDecayDataTemplate { get; } = new DataTemplate
      {
        DataType = typeof(ImpedanceCollectionViewModel),
        VisualTree = new FrameworkElementFactory( typeof( ReflexDecayView ) )
      };
  }
}
