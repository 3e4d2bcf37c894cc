/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): the menu's and the tabs' links.
 */

using System;
using System.Collections.ObjectModel;

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// Unlike ModernUI's Link, these setters raise no PropertyChanged.
    /// </summary>
    public class Link
    {
        public string DisplayName { get; set; }
        public Uri Source { get; set; }
    }

    public class LinkGroup
    {
        public LinkGroup()
        {
            Links = new ObservableCollection<Link>();
        }

        public string DisplayName { get; set; }
        public ObservableCollection<Link> Links { get; }
    }
}
