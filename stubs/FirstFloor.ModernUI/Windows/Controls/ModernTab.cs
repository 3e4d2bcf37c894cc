/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): a list of links beside one
 * ModernFrame that shows the selected link's page, the first one at start. A navigation the shown
 * page cancels leaves the frame and the selection as they were.
 */

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernTab : ContentControl
    {
        private ListBox list = new ListBox();
        private ModernFrame frame = new ModernFrame();

        /// <summary>
        /// Where the frame goes first; the first link when not set.
        /// </summary>
        internal Uri StartSource;

        /// <summary>
        /// The list docks on the left by default, while ModernUI's ModernTab defaults to its Tab
        /// layout with the links along the top.
        /// </summary>
        public ModernTab() : this(Dock.Left)
        {
        }

        internal ModernTab(Dock listDock)
        {
            Links = new ObservableCollection<Link>();

            list.ItemsSource = Links;
            list.DisplayMemberPath = "DisplayName";
            list.BorderThickness = new Thickness(0);
            list.Margin = new Thickness(0, 0, 16, 8);
            if (listDock == Dock.Top)
            {
                FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
                row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                list.ItemsPanel = new ItemsPanelTemplate(row);
            }
            Style item = new Style(typeof(ListBoxItem));
            Trigger selected = new Trigger { Property = ListBoxItem.IsSelectedProperty, Value = true };
            selected.Setters.Add(new Setter(ForegroundProperty, new DynamicResourceExtension("Accent")));
            item.Triggers.Add(selected);
            list.ItemContainerStyle = item;
            list.SelectionChanged += List_SelectionChanged;
            frame.Navigated += (sender, e) => SelectCurrentLink();

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(list, listDock);
            panel.Children.Add(list);
            panel.Children.Add(frame);
            Content = panel;

            Loaded += (sender, e) =>
            {
                if (frame.Source == null)
                    frame.Source = StartSource ?? Links.Select(link => link.Source).FirstOrDefault();
            };
        }

        /// <summary>
        /// ModernUI's ModernTab also exposes the shown page as a bindable SelectedSource property,
        /// which this stub does not have.
        /// </summary>
        public ObservableCollection<Link> Links { get; }

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Link link = list.SelectedItem as Link;
            if (link == null || Equals(link.Source, frame.Source))
                return;

            frame.Source = link.Source;
            if (!Equals(link.Source, frame.Source))
                Dispatcher.BeginInvoke(new Action(SelectCurrentLink));
        }

        private void SelectCurrentLink()
        {
            list.SelectedItem = Links.FirstOrDefault(link => Equals(link.Source, frame.Source));
        }
    }
}
