/*
 * Page that starts the dice and lamp apps on the device through the main window's m_rlp object,
 * and keeps two threshold labels in step with their sliders. Loading and page registration work as
 * on the light modes page: the MainWindow is cached on first load, and the page returns home if
 * the serial port is closed. Every start button calls AppStop, sleeps stop_delay_ms, then calls
 * AppRun with an app id and a space-separated hex argument string.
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
    /// Interaction logic for 4_apps_apps.xaml
    /// </summary>
    public partial class AppsApps : UserControl
    {
        private MainWindow m_parent;
        private int stop_delay_ms = 100;
        /// <summary>
        /// Maps a dice button's Tag to the colour argument for app 0; any other Tag throws
        /// KeyNotFoundException in button_dice_Click.
        /// </summary>
        private IDictionary<string, string> dice_colors = new Dictionary<string, string>();

        public AppsApps()
        {
            InitializeComponent();

            dice_colors["red"] = "00 00 0F";
            dice_colors["green"] = "00 0F 00";
            dice_colors["blue"] = "0F 00 00";
            dice_colors["white"] = "0F 0F 0F";

        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setParent();

            var frame = NavigationHelper.FindFrame(null, this);

            if (frame != null && m_parent.m_serialPort.IsOpen == false) // not connected send back to start page
            {
                frame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
            }
        }

        private bool setParent()
        {
            // Once cached, the window is not looked up again, but every load re-registers this
            // page and its view model as current.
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

        private void button_app_stop_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();

        }

        private void button_dice_Click(object sender, RoutedEventArgs e)
        {

            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            string name = ((Button)sender).Tag.ToString();
            string color = dice_colors[name];

            m_parent.m_rlp.AppRun(0, color);

        }

        private void button_lamp_prox_Click(object sender, RoutedEventArgs e)
        {
            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            // The cast drops the fraction, and X2 writes at least two uppercase hex digits: a
            // slider value of 25.7 becomes 25 and then "19", giving "0F 0F 0F0F 0F 0F1900".
            int prox_delta_min = (int)slider_prox_threshold.Value;

            m_parent.m_rlp.AppRun(3, "0F 0F 0F" +
            "0F 0F 0F" +
            prox_delta_min.ToString("X2") +
            "00");
        }

        private void button_lamp_ambient_Click(object sender, RoutedEventArgs e)
        {
            m_parent.m_rlp.AppStop();
            Thread.Sleep(stop_delay_ms);

            int percent_deviation_min = (int)slider_ambient_threshold.Value;

            // The argument has the same layout as the proximity lamp's, with this slider's value
            // in the threshold position and "01" as the last two characters instead of "00"; both
            // buttons use app id 3.
            m_parent.m_rlp.AppRun(3, "0F 0F 0F" +
            "0F 0F 0F" +
            percent_deviation_min.ToString("X2") +
            "01");

        }

        private void slider_prox_threshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {


            // ValueChanged can fire while the XAML is still loading, before the label field is
            // assigned, so the label is only updated once it exists. It shows the truncated
            // integer value followed by " %".
            if (label_prox_threshold != null)
            {
                label_prox_threshold.Content = ((int)slider_prox_threshold.Value).ToString() + " %";
            }



        }

        private void slider_ambient_threshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {


            if (label_ambient_threshold != null)
            {
                label_ambient_threshold.Content = ((int)slider_ambient_threshold.Value).ToString() + " %";
            }



        }

    }
}
