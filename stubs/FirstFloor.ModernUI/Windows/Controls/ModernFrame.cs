/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): shows the page its Source names.
 * Each page is loaded once per Uri and kept, so a page keeps its state between visits.
 */

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernFrame : ContentControl
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(Uri), typeof(ModernFrame), new PropertyMetadata(OnSourceChanged));

        private DefaultContentLoader loader = new DefaultContentLoader();
        private Dictionary<string, object> pages = new Dictionary<string, object>();
        private bool reverting;

        /// <summary>
        /// Raised once the frame shows the page of a new Source.
        /// </summary>
        internal event EventHandler Navigated;

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ModernFrame)o).Navigate((Uri)e.OldValue, (Uri)e.NewValue);
        }

        /// <summary>
        /// Unlike ModernUI's frame, this one keeps no back history and never calls
        /// OnFragmentNavigation, so a Uri fragment goes unhandled.
        /// </summary>
        private void Navigate(Uri oldSource, Uri newSource)
        {
            if (reverting)
                return;

            IContent current = Content as IContent;
            if (current != null)
            {
                NavigatingCancelEventArgs navigating = new NavigatingCancelEventArgs { Source = newSource };
                current.OnNavigatingFrom(navigating);
                if (navigating.Cancel)
                {
                    reverting = true;
                    SetCurrentValue(SourceProperty, oldSource);
                    reverting = false;
                    return;
                }
                current.OnNavigatedFrom(new NavigationEventArgs { Source = newSource });
            }

            object page = null;
            if (newSource != null && !pages.TryGetValue(newSource.OriginalString, out page))
            {
                // Loads synchronously, where ModernUI's frame loads content asynchronously through
                // its ContentLoader.
                page = loader.Load(newSource);
                pages[newSource.OriginalString] = page;
            }
            Content = page;

            IContent next = page as IContent;
            if (next != null)
                next.OnNavigatedTo(new NavigationEventArgs { Source = newSource });

            if (Navigated != null)
                Navigated(this, EventArgs.Empty);
        }
    }
}
