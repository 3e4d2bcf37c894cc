/*
 * Provides the sensor settings page, where proximity thresholds are calibrated on a device reached
 * through the main window's serial port and its m_rlp object. On load and on navigation the page
 * points the main window's current_viewmodel at its own Settings_Sensors_ViewModel, sends the user
 * back to the connections page when the port is closed, and asks m_rlp for the sensor thresholds.
 * Edit starts a background thread that polls proximity every 600 ms. Set Min and Set Max freeze
 * the current reading into fixed text boxes, and Save parses both, restores the read-only view,
 * updates the viewmodel and sends the pair through SetSensorTh. Cancel and leaving the page
 * restore the view and abort the polling thread.
 */
using ColorWheel.Core;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FirstFloor.ModernUI.App.Content
{
    public partial class SettingsSensors : UserControl, IContent
    {
        private MainWindow m_parent;
        private bool ctrl_loaded = false;
        /// <summary>
        /// Set by Unloaded and consumed by the next Loaded, which then returns before the port
        /// check and the threshold query.
        /// </summary>
        private bool ctrl_unloading = false;
        /// <summary>
        /// Created anew on every Edit click and aborted by Save, Cancel or navigating away.
        /// </summary>
        public Thread m_calibration_thread;

        // Control Vars
        private bool prox_min_fixed = false;
        /// <summary>
        /// True while the matching fixed text box shows a frozen reading in place of the live
        /// value. Save and Cancel reset both to false.
        /// </summary>
        private bool prox_max_fixed = false;

        public SettingsSensors()
        {
            // The viewmodel is created after InitializeComponent and seeded from the user-scoped
            // settings Sensors_Thread_Delay and Temp_Unit.
            InitializeComponent();
            // Set the data context for the corresponding viewmodel
            DataContext = new Settings_Sensors_ViewModel();
            (DataContext as Settings_Sensors_ViewModel).Sensors_Thread_Delay = L8_CC_Settings.Default.Sensors_Thread_Delay;
            (DataContext as Settings_Sensors_ViewModel).Temp_Unit = L8_CC_Settings.Default.Temp_Unit;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.ctrl_unloading)
            {
                this.ctrl_unloading = false;
                return;  // this indicates a page refresh
            }
            // Runs on every real load so current_viewmodel is re-pointed at this page's viewmodel,
            // not only on the first one.
            setParent();

            // Handling if the serial port has been closed without updating the Settings_Connections page
            var frame = NavigationHelper.FindFrame(null, this);
            if (frame != null)
            {
                if (!m_parent.m_serialPort.IsOpen)
                {
                    frame.Source = new Uri("/Content/SettingsConnections.xaml", UriKind.Relative);
                    return;
                }
            }

            // Start the Sensor thread if it has not been started before
            if (this.ctrl_loaded)
                return;
            else
                this.ctrl_loaded = true;
            // Reached once per control instance. Later visits get their threshold query from
            // OnNavigatedTo instead.
            m_parent.m_rlp.QuerySensorTh();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ctrl_unloading = true;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Returns early until Loaded has found the main window, so the first visit relies on
        /// Loaded for its port check and query.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (m_parent == null)
                return;

            // Handling if the serial port has been closed without updating the Settings_Connections page
            var frame = NavigationHelper.FindFrame(null, this);
            if (!m_parent.m_serialPort.IsOpen)
            {
                if (frame != null)
                {
                    frame.Source = new Uri("/Content/SettingsConnections.xaml", UriKind.Relative);
                }
                return;
            }

            // Update the viewmodel
            m_parent.current_viewmodel = (DataContext as Settings_Sensors_ViewModel);
            m_parent.m_rlp.QuerySensorTh();
        }

        /// <summary>
        /// Navigation away is never cancelled here. The try keeps any failure in Calibration_Cancel
        /// from interrupting the navigation.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            try
            {
                Calibration_Cancel();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns false only when the control is not yet inside a window. Both success paths set
        /// current_viewmodel to this page's viewmodel.
        /// </summary>
        private bool setParent()
        {
            // Check if the mainwindow has been set previously.
            if (m_parent != null)
            {
                m_parent.current_viewmodel = (DataContext as Settings_Sensors_ViewModel);
                return true;
            }

            m_parent = (MainWindow)Window.GetWindow(this);
            if (m_parent == null)
                return false;

            m_parent.current_viewmodel = (DataContext as Settings_Sensors_ViewModel);
            return true;
        }

        #region Event Handlers Callbacks
        /// <summary>
        /// Switches to edit mode showing live readings. The fixed text boxes stay hidden until Set
        /// Min or Set Max is pressed.
        /// </summary>
        private void Button_Prox_Edit_Click(object sender, RoutedEventArgs e)
        {
            button_prox_edit.Visibility = Visibility.Hidden;
            button_prox_cancel.Visibility = Visibility.Visible;
            button_prox_save.Visibility = Visibility.Visible;
            button_prox_set_max.Visibility = Visibility.Visible;
            button_prox_set_min.Visibility = Visibility.Visible;
            text_prox_min.Visibility = Visibility.Hidden;
            text_prox_max.Visibility = Visibility.Hidden;
            text_prox_current_min.Visibility = Visibility.Visible;
            text_prox_current_max.Visibility = Visibility.Visible;

            // Start separate thread to get updated proximity data
            try
            {
                m_calibration_thread = new System.Threading.Thread(calibration_handler);
                m_calibration_thread.Start();
            }
            catch (Exception) { }
        }

        private void Button_Prox_Save_Click(object sender, RoutedEventArgs e)
        {
            // Both fixed texts must hold integers, so Set Min and Set Max have to be pressed
            // before Save. Until then Save leaves the page in edit mode.
            int prox_min, prox_max;
            if (!int.TryParse(text_prox_fixed_min.Text, out prox_min) || !int.TryParse(text_prox_fixed_max.Text, out prox_max))
                return;

            // After both values parse, the order is: restore the view, store the texts in the
            // viewmodel, stop polling, then send the values. For example, fixed texts "120" and
            // "850" end in SetSensorTh(2, 120, 850).
            button_prox_edit.Visibility = Visibility.Visible;
            button_prox_cancel.Visibility = Visibility.Hidden;
            button_prox_save.Visibility = Visibility.Hidden;
            button_prox_set_max.Visibility = Visibility.Hidden;
            button_prox_set_min.Visibility = Visibility.Hidden;
            text_prox_min.Visibility = Visibility.Visible;
            text_prox_max.Visibility = Visibility.Visible;
            text_prox_current_min.Visibility = Visibility.Hidden;
            text_prox_current_max.Visibility = Visibility.Hidden;
            text_prox_fixed_min.Visibility = Visibility.Hidden;
            text_prox_fixed_max.Visibility = Visibility.Hidden;
            prox_min_fixed = false;
            prox_max_fixed = false;

            // Update values viewmodel
            (DataContext as Settings_Sensors_ViewModel).s_Prox_Min = text_prox_fixed_min.Text;
            (DataContext as Settings_Sensors_ViewModel).s_Prox_Max = text_prox_fixed_max.Text;

            // Stop the Calibration thread
            try { m_calibration_thread.Abort(); } catch (Exception) { }

            // Update Values in L8 CC
            m_parent.m_rlp.SetSensorTh(2, prox_min, prox_max);
        }

        private void Button_Prox_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Calibration_Cancel();
        }

        /// <summary>
        /// Restores the same view as Save but leaves the viewmodel and the device untouched.
        /// m_calibration_thread is null until Edit is first pressed, so the try also absorbs the
        /// abort in that case.
        /// </summary>
        private void Calibration_Cancel()
        {
            button_prox_edit.Visibility = Visibility.Visible;
            button_prox_cancel.Visibility = Visibility.Hidden;
            button_prox_save.Visibility = Visibility.Hidden;
            button_prox_set_max.Visibility = Visibility.Hidden;
            button_prox_set_min.Visibility = Visibility.Hidden;
            text_prox_min.Visibility = Visibility.Visible;
            text_prox_max.Visibility = Visibility.Visible;
            text_prox_current_min.Visibility = Visibility.Hidden;
            text_prox_current_max.Visibility = Visibility.Hidden;
            text_prox_fixed_min.Visibility = Visibility.Hidden;
            text_prox_fixed_max.Visibility = Visibility.Hidden;
            prox_min_fixed = false;
            prox_max_fixed = false;

            // Stop the Calibration thread
            try { m_calibration_thread.Abort(); } catch (Exception) { }
        }

        /// <summary>
        /// Toggles between freezing and releasing the minimum. Freezing copies the viewmodel's
        /// _s_prox_current snapshot into the fixed text. Releasing shows the live value again but
        /// leaves that text in place.
        /// </summary>
        private void Button_Prox_SetMin_Click(object sender, RoutedEventArgs e)
        {
            if (prox_min_fixed)
            {
                prox_min_fixed = false;
                text_prox_current_min.Visibility = Visibility.Visible;
                text_prox_fixed_min.Visibility = Visibility.Hidden;
            }
            else
            {
                prox_min_fixed = true;
                text_prox_fixed_min.Text = (DataContext as Settings_Sensors_ViewModel)._s_prox_current;
                text_prox_current_min.Visibility = Visibility.Hidden;
                text_prox_fixed_min.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same toggle as Set Min, applied to the maximum text boxes and prox_max_fixed.
        /// </summary>
        private void Button_Prox_SetMax_Click(object sender, RoutedEventArgs e)
        {
            if (prox_max_fixed)
            {
                prox_max_fixed = false;
                text_prox_current_max.Visibility = Visibility.Visible;
                text_prox_fixed_max.Visibility = Visibility.Hidden;
            }
            else
            {
                prox_max_fixed = true;
                text_prox_fixed_max.Text = (DataContext as Settings_Sensors_ViewModel)._s_prox_current;
                text_prox_current_max.Visibility = Visibility.Hidden;
                text_prox_fixed_max.Visibility = Visibility.Visible;
            }
        }
        #endregion
        #region Private Handlers
        /// <summary>
        /// Runs on the background thread started by Edit and loops while m_rlp exists and reports
        /// m_bRunning. Each pass sends one proximity query and then sleeps 600 ms, giving roughly
        /// 1.6 queries per second.
        /// </summary>
        private void calibration_handler()
        {
            while (m_parent.m_rlp != null && m_parent.m_rlp.m_bRunning)
            {
                m_parent.m_rlp.QueryL8Proximity();
                System.Threading.Thread.Sleep(600);
            }

            // Stop the Calibration thread
            m_calibration_thread.Abort();
        }
        #endregion
    }
}
