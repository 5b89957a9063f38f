/*
 * Code-behind that only loads the markup placing the curve chart above the value area.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views;

/// <summary>
/// Interaction logic for TympanometryView.xaml
/// </summary>
public partial class TympanometryView : UserControl
{
    public TympanometryView()
    {
        // Creates the named Tympanogram and ValueTable elements.
        InitializeComponent();
    }
}
