/*
 * Replacement for the ColorWheel.Core library, which no package registry serves: only the one
 * member the app calls.
 */

using System.Windows.Media;

namespace ColorWheel.Core
{
    public static class ColorExt
    {
        /// <summary>
        /// A frozen brush of the colour.
        /// </summary>
        public static SolidColorBrush ToBrush(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
