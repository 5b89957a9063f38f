/*
 * Progress bars and processing indicators tied to an actuator object; the hide methods take an
 * optional delay that defaults to zero.
 */
using DRATELIO.SybeNo.Class;

namespace DRATELIO.SybeNo.Interface
{
    public interface IProgressDialogService
    {
        void ShowProgressValue(object actuator, double value);

        void ShowProgressIndeterminate(object actuator);

        void HideProgress(object actuator, int delay = 0);

        void ShowProcessingIndicator(object actuator);

        void HideProcessingIndicator(object actuator, int delay = 0);
    }
}
