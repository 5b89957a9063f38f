/*
 * Single lazily created placeholder wrapping NullCommand, whose IsSupported is false, so the
 * default visibility reports it collapsed.
 */
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.GuiViewModels.Commands
{
    public class NullCommandViewModel : CommandViewModel
    {
        private static NullCommandViewModel m_instance;

        private NullCommandViewModel() : base(NullCommand.Instance)
        {
        }

        public static NullCommandViewModel Instance => m_instance ?? (m_instance = new NullCommandViewModel());

        public override bool IsSupported => false;
    }
}
