/*
 * Serves session print templates from one resource dictionary, loaded from
 * SessionPrintTemplate.xaml and shared by all instances.
 */
using System;
using System.Windows;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.Printing
{
   public class SessionPrintTemplateProvider : IPrintTemplateProvider
   {
      /// <summary>
      /// This is built once, when the class is first used, so a bad Source makes that first use
      /// throw.
      /// </summary>
      private static readonly ResourceDictionary PrintTemplates = new ResourceDictionary
      {
         Source = new Uri("/GeneralViewLib;Component/Printing/SessionPrintTemplate.xaml", UriKind.RelativeOrAbsolute)
      };

      public DataTemplate ContentTemplate => PrintTemplates["ContentTemplate"] as DataTemplate;
      public DataTemplate HeaderTemplate => PrintTemplates["HeaderTemplate"] as DataTemplate;
      public DataTemplate FooterTemplate => PrintTemplates["FooterTemplate"] as DataTemplate;
      /// <summary>
      /// Looks up the template stored under a DataTemplateKey for the type, and gives null when the
      /// key is missing.
      /// </summary>
      public DataTemplate this[Type type] => PrintTemplates[new DataTemplateKey(type)] as DataTemplate;
   }
}
