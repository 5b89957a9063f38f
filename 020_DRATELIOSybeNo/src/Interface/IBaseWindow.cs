/*
 * Window contract for a closing flag, running actions through Invoke, cleanup, and loading and
 * saving settings.
 */
using System;

namespace DRATELIO.SybeNo.Interface
{
    public interface IBaseWindow
    {
        bool IsClosing { get;  }

        void Invoke(Action action);

        void CleanUp(bool selfDestruct = false);

        void SaveSettings();

        void LoadSettings();

        void ResetIsClosing();
    }
}
