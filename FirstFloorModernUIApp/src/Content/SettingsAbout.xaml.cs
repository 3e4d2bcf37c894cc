using ColorWheel.Core;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.IO.Ports;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace FirstFloor.ModernUI.App.Content
{
    public partial class SettingsAbout : UserControl, IContent
    {
        private MainWindow m_parent;
        private bool ctrl_loaded = false;

        public SettingsAbout()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setParent();
            if(ctrl_loaded) return;
            else ctrl_loaded = true;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// m_parent stays null until Loaded has run setParent. Until then no redirect is attempted.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (m_parent == null)
                return;

            // Handling if the serial port has been closed without updating the Settings_Connections page
            var frame = NavigationHelper.FindFrame(null, this);
            // Unlike the sensors page, this only redirects. Nothing below depends on the port.
            if (!m_parent.m_serialPort.IsOpen)
            {
                if (frame != null)
                {
                    frame.Source = new Uri("/Content/SettingsConnections.xaml", UriKind.Relative);
                }
            }
        }

        /// <summary>
        /// m_parent is used here without a null check, so this assumes Loaded has already run.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Do not redirect if the user wants to go to the settings connections page
            if (e.Source.OriginalString == "/Content/SettingsConnections.xaml" || e.Source.OriginalString == "/Pages/1_Home_DeviceOverview.xaml")
                return;

            // Block navigation to other pages while the serial port is closed
            if (!m_parent.m_serialPort.IsOpen)
                e.Cancel = true;
        }

        /// <summary>
        /// Unlike the sensors page, this assigns current_viewmodel only on the first successful
        /// call. Later loads keep whatever another page set.
        /// </summary>
        private bool setParent()
        {
            // Check if the mainwindow has been set previously.
            if (m_parent != null)
                return true;

            m_parent = (MainWindow)Window.GetWindow(this);
            if (m_parent == null)
                return false;

            // Override the data context of the main window
            m_parent.current_viewmodel = (NotifyPropertyChanged)DataContext;
            return true;
        }
    }
}
