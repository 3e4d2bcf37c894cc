/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): the accent colour, kept as the
 * application's "Accent" brush that this library's styles use.
 */

using System.Windows;
using System.Windows.Media;

namespace FirstFloor.ModernUI.Presentation
{
    public class AppearanceManager
    {
        private static AppearanceManager current = new AppearanceManager();
        private Color accentColor;

        public static AppearanceManager Current
        {
            get { return current; }
        }

        public Color AccentColor
        {
            get { return accentColor; }
            set
            {
                accentColor = value;
                Application.Current.Resources["Accent"] = new SolidColorBrush(value);
            }
        }
    }
}
