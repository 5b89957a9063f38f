/*
 * A page of the main window: its header, and Select, which the window calls when it shows the page.
 */
namespace DBConverter.Interfaces
{
    public interface ISelectable
    {
        string WindowHeader { get; }

        void Select();
    }
}
