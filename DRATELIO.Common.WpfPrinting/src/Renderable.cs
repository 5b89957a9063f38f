/*
 * An object together with the data template that renders it.
 */
using System.Windows;

namespace DRATELIO.Common.WpfPrinting
{
    public class Renderable
    {
        public object Content { get; set; }

        public DataTemplate Template { get; set; }
    }
}
