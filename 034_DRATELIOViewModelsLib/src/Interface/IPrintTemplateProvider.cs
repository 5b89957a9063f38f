/*
 * Supplies header and footer templates, and through the indexer a template for each content type.
 */
using System;
using System.Windows;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IPrintTemplateProvider
    {
        DataTemplate HeaderTemplate { get; }
        DataTemplate FooterTemplate { get; }
       
        DataTemplate this[Type type] { get; }
    }
}
