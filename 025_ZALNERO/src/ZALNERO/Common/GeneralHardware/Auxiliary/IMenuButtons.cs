/*
 * Sets the text and enabled state of menu buttons by index, either one button at a time or all
 * texts in one array, and marks a button as active or inactive.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IMenuButtons
    {
        int MenuItemCount { get; }

        void SetMenuButtonContent(int index, string text, bool enabled);

        void SetMenuButtonsContent(string[] texts);

        string GetMenuButtonContent(int index);

        void EnableMenuButton(int index);

        void DisableMenuButton(int index);

        void MenuButtonActivated(int index, bool isActiv);
    }
}
