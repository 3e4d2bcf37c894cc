/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): a dialog window showing its
 * Content above an OK button.
 */

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernDialog : Window
    {
        public ModernDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;

            FrameworkElementFactory ok = new FrameworkElementFactory(typeof(Button));
            ok.SetValue(ContentProperty, "OK");
            ok.SetValue(Button.IsDefaultProperty, true);
            ok.SetValue(DockPanel.DockProperty, Dock.Bottom);
            ok.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            ok.SetValue(MinWidthProperty, 80.0);
            ok.SetValue(MarginProperty, new Thickness(0, 16, 0, 0));
            ok.AddHandler(Button.ClickEvent, new RoutedEventHandler((sender, e) => Close()));

            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.SetValue(MarginProperty, new Thickness(24));
            panel.AppendChild(ok);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            FrameworkElementFactory root = new FrameworkElementFactory(typeof(Border));
            root.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            FrameworkElementFactory adorner = new FrameworkElementFactory(typeof(AdornerDecorator));
            adorner.AppendChild(panel);
            root.AppendChild(adorner);

            Template = new ControlTemplate(typeof(ModernDialog)) { VisualTree = root };
        }

        /// <summary>
        /// Shows a plain system MessageBox, whereas ModernUI's ShowMessage opens a styled
        /// ModernDialog with the matching buttons.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button)
        {
            return MessageBox.Show(text, title, button);
        }
    }
}
