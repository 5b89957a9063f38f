/*
 * Extends module page lookup so that measurement and session view models resolve to pages by
 * measurement type. A session without measurements uses the type returned by the fallback
 * function, which is called on each such lookup. AddMeasurementPage registers one page under each
 * type it supports.
 */
using System;
using System.Windows.Controls;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.Class
{
  public class MeasurementPageRepository: ModulePageRepository
  {
    private readonly Func<MeasurementTypeEnum> m_fallbackMeasurementTypeFunc;
    public MeasurementPageRepository( PageRepository pageRepository, Func<MeasurementTypeEnum> fallbackMeasurementTypeFunc ) : base( pageRepository )
    {
      m_fallbackMeasurementTypeFunc = fallbackMeasurementTypeFunc ?? throw new ArgumentNullException();
    }

    public override Page this[object key]
    {
      get
      {
        switch ( key )
        {
          case MeasurementViewModel studyViewModel: /*special case: icon is displayed in menu*/
            // Unlike the base PageRepository indexer, an unregistered measurement type throws
            // KeyNotFoundException rather than returning null.
            return m_mapping[ studyViewModel.MeasurementType ];
          case SessionViewModel sessionViewModel: /*special case: name is displayed in menu*/
            return sessionViewModel.HasMeasurements
                     ? m_mapping[ sessionViewModel.DefaultMeasurementType ]
                     : m_mapping[ m_fallbackMeasurementTypeFunc() ];
          default:
            return base[ key ];
        }
      }
    }

    public void AddMeasurementPage(MeasurementPage measurementPage)
    {
      // A type that is already registered makes Dictionary.Add throw ArgumentException.
      measurementPage.SupportedMeasurementTypes.ForEach( x => AddMapping( x, measurementPage ) );
    }
  }
}
