/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): a button that draws its IconData
 * beside its content, through the style in Assets/ModernUI.xaml.
 */

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernButton : Button
    {
        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register("IconData", typeof(Geometry), typeof(ModernButton));

        public Geometry IconData
        {
            get { return (Geometry)GetValue(IconDataProperty); }
            set { SetValue(IconDataProperty, value); }
        }
    }
}
