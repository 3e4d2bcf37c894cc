/*
 * Page that, on load, registers itself and its DataContext with MainWindow. Whenever the main
 * window's serial port is closed, it then points its enclosing ModernFrame at the device overview
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.App.Pages
{
	public partial class NotificationsNotifications : UserControl
	{
		MainWindow m_parent;
		public NotificationsNotifications()
		{
			InitializeComponent();


		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			setParent();

			ModernFrame myFrame = NavigationHelper.FindFrame(null, this);
			if (myFrame == null)
				{ return; }

			// This reads m_parent, which setParent filled in at the start of this handler.
			if (m_parent.m_serialPort.IsOpen == false)
			{
				myFrame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
			}
		}
		bool setParent()
		{
			if (m_parent != null)
				{ return true; }

			m_parent = (MainWindow)Window.GetWindow(this);

			if (m_parent == null)
				{ return false; }

			m_parent.current_page = this;
			// The cast throws if DataContext holds a type not derived from NotifyPropertyChanged.
			// A null DataContext passes through as null.
			m_parent.current_viewmodel = (FirstFloor.ModernUI.Presentation.NotifyPropertyChanged)this.DataContext;

			return true;
		}
	}
}
