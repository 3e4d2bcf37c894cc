/*
 * Content loader that ignores the requested URI and always returns a new LoremIpsum instance.
 */
using System;
using FirstFloor.ModernUI.App.Content;
using FirstFloor.ModernUI.Windows;

namespace FirstFloor.ModernUI.App
{
    public class LoremIpsumLoader : DefaultContentLoader
    {
        protected override object LoadContent(Uri uri)
        {
            return new LoremIpsum();
        }
    }
}
