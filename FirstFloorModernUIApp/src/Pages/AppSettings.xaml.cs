/*
 * Settings page that, when loaded, links itself to its hosting MainWindow by setting that window's
 * current_page to itself. Its navigation callbacks do nothing.
 */
using System.Windows;
using System.Windows.Controls;

using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.App.Pages
{
	public partial class AppSettings : UserControl, IContent
	{
		MainWindow m_parent;
		bool ctrl_loaded;
		public AppSettings()
		{
			InitializeComponent();
		}
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			setParent();

			// WPF can raise Loaded again when the control re-enters the visual tree. This flag
			// limits code after it to the first load, while setParent above runs every time.
			if (ctrl_loaded == true)
				{ return; }

			ctrl_loaded = true;
		}
		bool setParent()
		{
			if (m_parent != null)
				{ return true; }

			// GetWindow returns null while the control is not inside a window. A host window of
			// any other type makes this cast throw.
			m_parent = (MainWindow)Window.GetWindow(this);

			if (m_parent == null)
				{ return false; }

			m_parent.current_page = this;

			return true;
		}
		public void OnFragmentNavigation(FragmentNavigationEventArgs e)
		{
		}

		public void OnNavigatedFrom(NavigationEventArgs e){ }
		public void OnNavigatedTo(NavigationEventArgs e) { }
		public void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
	}
}
