/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): a window with the links of its
 * menu groups along the top and a frame that shows ContentSource first, then each picked link.
 */

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernWindow : Window
    {
        private ModernTab menu = new ModernTab(Dock.Top);

        public ModernWindow()
        {
            MenuLinkGroups = new ObservableCollection<LinkGroup>();
            Width = 800;
            Height = 600;
            menu.Margin = new Thickness(16);
            Content = menu;
        }

        public ObservableCollection<LinkGroup> MenuLinkGroups { get; }

        public Uri ContentSource { get; set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            foreach (LinkGroup group in MenuLinkGroups)
                foreach (Link link in group.Links)
                    menu.Links.Add(link);
            menu.StartSource = ContentSource;
        }
    }
}
