/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): the arguments a ModernFrame hands
 * to the IContent page it shows.
 */

using System;

namespace FirstFloor.ModernUI.Windows.Navigation
{
    public class FragmentNavigationEventArgs : EventArgs
    {
    }

    public class NavigationEventArgs : EventArgs
    {
        public Uri Source { get; set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public Uri Source { get; set; }
        public bool Cancel { get; set; }
    }
}
