/*
 * Renders test data into a one-page FixedDocument for previews. A RenderingContext built from the
 * data, its supporting data and a print background brush drives a RenderingView. That view is
 * rendered off screen and wrapped in a fixed page sized to it. A static lock lets only one
 * rendering run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GeneralViewLib.Rendering;
using DRATELIO.SybeNo.Class;
using DRATELIO.ObviNor.Class;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GeneralViewLib.Class
{
  public static class RenderingExtensions
  {
    private static readonly object m_lock = new object();
    public static FixedDocument ToPreviewFixedDocument(this ITestData testData)
    {
      return testData.ToPreviewFixedDocument(Enumerable.Empty<ITestData>());
    }
    public static FixedDocument ToPreviewFixedDocument(this ITestData testData, IEnumerable<ITestData> supportingTestData)
    {
      lock ( m_lock )
      {
        var background = Brushes.WhiteSmoke;
        try
        {
          // Falls back to WhiteSmoke when the resource is missing or is not a SolidColorBrush; an
          // exception during lookup is logged and also leaves WhiteSmoke.
          background = Application.Current.Resources[ "PrintBackground" ] as SolidColorBrush ?? Brushes.WhiteSmoke;
        }
        catch ( Exception e )
        {
          MessageLogger.Log( LogLevel.Error, typeof( RenderingExtensions ), e );
        }

        var renderingContext = new RenderingContext( testData, supportingTestData, background);
        TextBlockService.IsEnabled = false;
        var fixedDocument = new RenderingView( renderingContext ).ToFixedDocument();
        TextBlockService.IsEnabled = true;
        return fixedDocument;
      }
    }

    private static FixedDocument ToFixedDocument(this FrameworkElement source)
    {
      // Must run before the page is sized, since ActualWidth and ActualHeight are only set once
      // layout has happened.
      source.RenderOffScreen();
      var fixedPage = new FixedPage
      {
        Width = source.ActualWidth,
        Height = source.ActualHeight
      };
      fixedPage.Children.Add( source );
      var fixedDocument = new FixedDocument();
      fixedDocument.Pages.Add( new PageContent { Child = fixedPage } );
      return fixedDocument;
    }
  }
}
