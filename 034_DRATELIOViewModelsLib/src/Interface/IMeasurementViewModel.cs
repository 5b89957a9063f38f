/*
 * A bindable view of one test data item, with a brush for its current color.
 */
using System.ComponentModel;
using System.Windows.Media;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IMeasurementViewModel : INotifyPropertyChanged
    {
        ITestData Model { get; }
        SolidColorBrush CurrentColorBrush { get; }
    }
}
