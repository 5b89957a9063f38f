/*
 * Table header that carries an extra typed value beside its name and unit, always with a space
 * before the bracketed unit.
 */
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.DataTable
{
    public class RichTableHeaderViewModel<T> : TableHeaderViewModel
    {
        public RichTableHeaderViewModel(string name, string unit, T extraData) : base(name, unit, " ")
        {
            ExtraData = extraData;
        }

        public T ExtraData { get; }
    }
}
