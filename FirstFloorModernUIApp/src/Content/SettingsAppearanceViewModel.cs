/*
 * A view model that builds its own array of twenty RGB colours when each instance is created and
 * hands it out through the get-only AccentColors property. It derives from NotifyPropertyChanged
 * but never raises a change, since no member replaces or edits the array, so a binding to it reads
 * the palette once and never refreshes.
 */
namespace FirstFloor.ModernUI.App.Content
{
    using FirstFloor.ModernUI.Presentation;
    using System.Windows.Media;

    // Controlador
    internal class SettingsAppearanceViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// The 20 accent colours MainWindow picks from at start.
        /// </summary>
        private Color[] _accent_colors = new Color[] {
                                                    Color.FromRgb(0xE5, 0x39, 0x35),
                                                    Color.FromRgb(0xD8, 0x1B, 0x60),
                                                    Color.FromRgb(0x8E, 0x24, 0xAA),
                                                    Color.FromRgb(0x5E, 0x35, 0xB1),
                                                    Color.FromRgb(0x39, 0x49, 0xAB),
                                                    Color.FromRgb(0x1E, 0x88, 0xE5),
                                                    Color.FromRgb(0x03, 0x9B, 0xE5),
                                                    Color.FromRgb(0x00, 0xAC, 0xC1),
                                                    Color.FromRgb(0x00, 0x89, 0x7B),
                                                    Color.FromRgb(0x43, 0xA0, 0x47),
                                                    Color.FromRgb(0x7C, 0xB3, 0x42),
                                                    Color.FromRgb(0xC0, 0xCA, 0x33),
                                                    Color.FromRgb(0xF9, 0xA8, 0x25),
                                                    Color.FromRgb(0xFB, 0x8C, 0x00),
                                                    Color.FromRgb(0xF4, 0x51, 0x1E),
                                                    Color.FromRgb(0x6D, 0x4C, 0x41),
                                                    Color.FromRgb(0x75, 0x75, 0x75),
                                                    Color.FromRgb(0x54, 0x6E, 0x7A),
                                                    Color.FromRgb(0xAD, 0x14, 0x57),
                                                    Color.FromRgb(0x28, 0x35, 0x93)
                                        };

        /// <summary>
        /// Hands out the field itself, not a copy, so a caller that writes an element, such as
        /// AccentColors[0] = someColor, changes the palette that every later reader of this
        /// instance sees, and no binding is told of it.
        /// </summary>
        public Color[] AccentColors
        {
            get { return _accent_colors; }
        }
    }
}
