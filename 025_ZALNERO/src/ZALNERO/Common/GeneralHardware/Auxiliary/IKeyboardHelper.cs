/*
 * Receives key presses and releases as int codes and raises IsDialeLoseChanged with no arguments.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IKeyboardHelper
    {
        void OnKeyDown(int key);

        void OnKeyUp(int key);

        event Action IsDialeLoseChanged;
    }
}
