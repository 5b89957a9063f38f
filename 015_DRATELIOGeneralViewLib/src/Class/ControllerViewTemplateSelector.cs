/*
 * Gives an AudiometerController item a new template that builds an AudiometerControllerView, and
 * gives every other item an empty template.
 */
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.AudiometryControlLib.Views;
using DRATELIO.ObviNor.Class;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Class
{
    public class ControllerViewTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            switch (item)
            {
                case AudiometerController audiometerController:
                    var template = new DataTemplate();
                    // The DataType is the item's runtime type, so subclasses of
                    // AudiometerController are recorded under their own type.
                    template.DataType = item.GetType();
                    template.VisualTree = new FrameworkElementFactory(typeof(AudiometerControllerView));
                    return template;
            }

            // This template has no VisualTree, so it creates no visual content for the item.
            return new DataTemplate();
        }
    }
}
