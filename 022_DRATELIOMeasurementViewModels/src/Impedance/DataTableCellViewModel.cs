/*
 * Immutable holder for one labelled cell of an impedance data table: label, display value,
 * optional unit and the brush used to draw the value, all fixed at construction.
 */
using System.Windows.Media;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    /// <summary>
    /// Represents a cell of the impedance measurement data table.
    /// </summary>
    public class DataTableCellViewModel : BaseViewModel
    {
        #region Constructors

        public DataTableCellViewModel(string label, string value, string unit = null, Brush valueForeground = null)
        {
            // A missing brush falls back to black so the value always has a brush; label, value
            // and unit may stay null.
            if (valueForeground == null)
            {
                valueForeground = Brushes.Black;
            }

            Label = label;
            Value = value;
            ValueForeground = valueForeground;
            Unit = unit;
        }

        #endregion

        #region Public Properties

        public string Label { get; }
        public string Value { get; }
        public Brush ValueForeground { get; }
        public string Unit { get; }

        #endregion
    }
}
