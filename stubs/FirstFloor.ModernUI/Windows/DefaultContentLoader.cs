/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): loads the XAML page a Uri names.
 */

using System;
using System.Windows;

namespace FirstFloor.ModernUI.Windows
{
    public class DefaultContentLoader
    {
        protected virtual object LoadContent(Uri uri)
        {
            return Application.LoadComponent(uri);
        }

        internal object Load(Uri uri)
        {
            return LoadContent(uri);
        }
    }
}
