/*
 * Page that drives the light-show apps on the device through the main window's m_rlp object. On
 * load it finds and caches the MainWindow, registers itself and its DataContext as the current
 * page and view model, and redirects to the home page when the serial port is closed. Each mode
 * button stops whatever is running, waits stop_delay_ms, then starts an app by id. The app's
 * argument string is built from a mode code and a speed code chosen by the button's Tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.App.Pages
{
    /// <summary>
    /// Interaction logic for 3_lightmodes.xaml
    /// </summary>
    public partial class LightModes : UserControl
    {
        private MainWindow m_parent;


        /// <summary>
        /// Maps a button Tag to the speed code appended to a mode code; a Tag other than slow,
        /// medium or fast throws KeyNotFoundException in the click handlers.
        /// </summary>
        private IDictionary<string, string> speeds = new Dictionary<string, string>();
        private string multi_color = "01";
        private string tropical = "02";
        private string aurora = "03";
        private string galaxy = "04";
        /// <summary>
        /// Milliseconds the UI thread sleeps between AppStop and AppRun; the window does not
        /// respond for that time.
        /// </summary>
        private int stop_delay_ms = 100;


        public LightModes()
        {
            InitializeComponent();

            speeds["slow"] = "40";
            speeds["medium"] = "20";
            speeds["fast"] = "03";
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setParent();

            var frame = NavigationHelper.FindFrame(null, this);

            // The redirect happens only when a hosting frame is found; without one the page stays
            // shown even when disconnected.
            if (frame != null && m_parent.m_serialPort.IsOpen == false) // not connected send back to start page
            {
                frame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// Like the apps page, later loads re-register the page and its view model as current.
        /// </summary>
        private bool setParent()
        {
            if (m_parent != null)
            {
                m_parent.current_page = this;
                m_parent.current_viewmodel = (FirstFloor.ModernUI.Presentation.NotifyPropertyChanged)this.DataContext;
                return true;
            }

            m_parent = (MainWindow)Window.GetWindow(this);

            if (m_parent == null)
            {
                return false;
            }

            m_parent.current_page = this;

            m_parent.current_viewmodel = (FirstFloor.ModernUI.Presentation.NotifyPropertyChanged)this.DataContext;

            return true;
        }

        private void button_light_stop_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();

        }

        private void button_multi_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            string name = ((Button)sender).Tag.ToString();
            string speed = speeds[name];

            // The payload is mode code, then speed code, then a suffix: Tag "fast" gives "01" +
            // "03" + " 00" = "0103 00". The other modes also use app id 2 but end in " 01".
            m_parent.m_rlp.AppRun(2, multi_color + speed + " 00");

        }

        private void button_tropical_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            string name = ((Button)sender).Tag.ToString();
            string speed = speeds[name];

            m_parent.m_rlp.AppRun(2, tropical + speed + " 01");

        }

        private void button_aurora_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            string name = ((Button)sender).Tag.ToString();
            string speed = speeds[name];

            m_parent.m_rlp.AppRun(2, aurora + speed + " 01");

        }

        private void button_galaxy_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            string name = ((Button)sender).Tag.ToString();
            string speed = speeds[name];

            m_parent.m_rlp.AppRun(2, galaxy + speed + " 01");

        }

        private void button_party_light_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            // App id 1 is started with an empty argument, so no Tag lookup is needed.
            m_parent.m_rlp.AppRun(1, "");

        }
    }
}
