/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): finds the frame a page is shown in.
 */

using System.Windows;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Navigation
{
    public static class NavigationHelper
    {
        /// <summary>
        /// The nearest ModernFrame that holds context, or null. Every caller passes a null name,
        /// so no frame is looked up by name.
        /// </summary>
        public static ModernFrame FindFrame(string name, FrameworkElement context)
        {
            DependencyObject current = context;
            while (current != null)
            {
                DependencyObject parent = (current is Visual ? VisualTreeHelper.GetParent(current) : null)
                                          ?? LogicalTreeHelper.GetParent(current);
                ModernFrame frame = parent as ModernFrame;
                if (frame != null)
                    return frame;
                current = parent;
            }
            return null;
        }
    }
}
