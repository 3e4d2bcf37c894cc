using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;
using Microsoft.Win32;
using ColorWheel.Core;

namespace FirstFloor.ModernUI.App.Content
{
    public partial class SettingsConnections : UserControl, IContent
    {
        MainWindow m_parent;
        bool ctrl_loaded = false;

        public SettingsConnections()
        {
            InitializeComponent();
            this.DataContext = new Settings_Connections_ViewModel();

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            setParent();
            FillPorts();
        }

        /// <summary>
        /// Invoked when fragment navigation occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Invoked when the source uri navigation occurred away from this page.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Invoked when the source uri navigation occurred to this page.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Invoked when the source uri navigation is about to occur.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            //block navigation from this page until the serial port is open
            if (e.Source.OriginalString == "/Content/SettingsAbout.xaml" || e.Source.OriginalString == "/Pages/1_Home_DeviceOverview.xaml")
            { return; }
            // Only the About and Home pages can be reached while the port is closed. Every other
            // target is cancelled.
            if (!m_parent.m_serialPort.IsOpen)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The window is found on the first load and kept. Each load points the window's current
        /// view model at this page's view model.
        /// </summary>
        private bool setParent() 
        {
            if (m_parent != null)
            {
                this.m_parent.current_viewmodel = (Settings_Connections_ViewModel)this.DataContext;
                return true;
            }
            else 
            {
                // The cast throws if the hosting window is not a MainWindow. It yields null while
                // the control has no window.
                this.m_parent = (MainWindow)Window.GetWindow(this);
            }
            if (this.m_parent == null) { return false; }
            this.m_parent.current_viewmodel = (Settings_Connections_ViewModel)this.DataContext;
            return true;
        }

        /// <summary>
        /// Fills the Com Port menus
        /// </summary>
        private void FillPorts()
        {
            // -1 means no saved port was found.
            int bt_index = -1, usb_index = -1;

            //Get an array of serial port names on this computer
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            //Transform to ArrayList and add the USB port + bluetooth port that are still listed in the settings file
            var inPorts = new System.Collections.ArrayList(ports);
            //try to find BT port field in list
            if (L8_CC_Settings.Default.BT_Com_Port != "-")
            {
                bt_index = inPorts.IndexOf(L8_CC_Settings.Default.BT_Com_Port);
                //if BT port is not listed, add it
                if (bt_index < 0)
                {
                    // A saved port that is not present is still listed, so the saved choice stays
                    // selectable while the device is unplugged.
                    inPorts.Insert(0, L8_CC_Settings.Default.BT_Com_Port);
                }
            }
            //try to find USB port field in list
            if (L8_CC_Settings.Default.USB_Com_Port != "-")
            {
                // This search also sees a BT port added just above, so a USB port equal to the BT
                // port is never added twice.
                usb_index = inPorts.IndexOf(L8_CC_Settings.Default.USB_Com_Port);
                //if USB port is not listed, add it
                if (usb_index < 0)
                {
                    inPorts.Insert(0, L8_CC_Settings.Default.USB_Com_Port);
                }
            }
            // The sort runs before the placeholder is inserted so the placeholder stays first.
            // String sorting puts "COM10" before "COM3".
            inPorts.Sort();

            //add 'select a port' option
            inPorts.Insert(0, "Select a Port");
            // Indexes are looked up again because the sort and the placeholder insert moved every
            // entry. Index 0 is now the placeholder, so only a value above 0 means the saved port
            // is in the list.
            usb_index = inPorts.IndexOf(L8_CC_Settings.Default.USB_Com_Port);
            bt_index = inPorts.IndexOf(L8_CC_Settings.Default.BT_Com_Port);

            ((Settings_Connections_ViewModel)this.DataContext).COM_Ports = (string[])inPorts.ToArray(typeof(string));
            if (usb_index > 0)
            {
                ((Settings_Connections_ViewModel)this.DataContext).USB_COM_Port = (string)inPorts[usb_index];
            }
            if (bt_index > 0)
            {
                ((Settings_Connections_ViewModel)this.DataContext).BT_COM_Port = (string)inPorts[bt_index];
            }
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void Open_Control_Panel(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = "control.exe";
            startInfo.Arguments = "/name Microsoft.DevicesAndPrinters";
            process.StartInfo = startInfo;
            process.Start();
            process.Dispose();
        }

        private void Ports_Refresh(object sender, RoutedEventArgs e)
        {
            FillPorts();
        }
    }
}
