/*
 * Cancellable data for a navigation menu selection change, with flags set only inside the
 * assembly.
 */
using System.ComponentModel;

namespace DRATELIO.ObviNor.Class
{
    public delegate void NavigationMenuCancelEventHandler(object sender, NavigationMenuCancelEventArgs e);

    public class NavigationMenuCancelEventArgs : CancelEventArgs
    {
        public bool IsParentChanging { get; internal set; }

        public bool IsReselecting { get; internal set; }

        public bool IsNavigatingInto { get; internal set; }
    }
}
