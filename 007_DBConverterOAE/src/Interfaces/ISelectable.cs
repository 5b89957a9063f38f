namespace DBConverterOAE.Interfaces
{
    /// <summary>
    /// A view model that the main window shows as its selected page.
    /// </summary>
    public interface ISelectable
    {
        /// <summary>
        /// Executed by the GUI when this view model is selected.
        /// </summary>
        void Select();
    }
}
