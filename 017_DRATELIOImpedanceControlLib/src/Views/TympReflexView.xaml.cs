/*
 * Code-behind for the tympanometry-and-reflex view; it only loads its markup, adding no behaviour.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views;

/// <summary>
/// Interaction logic for TympReflexView.xaml
/// </summary>
public partial class TympReflexView : UserControl
{
    public TympReflexView()
    {
        // Without this call, the chart and value rows never appear.
        InitializeComponent();
    }
}
