/*
 * Column header whose Title joins the name and the bracketed unit.
 */
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.DataTable
{
    public class TableHeaderViewModel : BaseViewModel
    {
        public TableHeaderViewModel(string name, string unit, string separator = " ")
        {
            // A null or empty unit gives an empty Unit and HasUnit false. For example, "ms" with
            // the default separator gives " [ms]", so the Title becomes "Time [ms]".
            Unit = string.IsNullOrEmpty(unit) ? string.Empty : separator + "[" + unit + "]";
            Name = name;
        }

        public string Name { get; }
        public string Unit { get; }
        public string Title => Name + Unit;
        public bool HasUnit => !string.IsNullOrWhiteSpace(Unit);
    }
}
