namespace FirstFloor.ModernUI.App.Pages {
    using FirstFloor.ModernUI.App.Content;
    using FirstFloor.ModernUI.Presentation;
    using FirstFloor.ModernUI.Windows;
    using FirstFloor.ModernUI.Windows.Controls;
    using FirstFloor.ModernUI.Windows.Navigation;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Home_DeviceOverview
    /// </summary>
    public partial class Home_DeviceOverview : UserControl, IContent {

        private MainWindow m_parent;
        private bool ctrl_loaded;
        private Thread m_l8_status_thread;
        private int m_l8_status_delay;
        private bool power_off_request;

        public delegate void UpdateBatteryCallback();

        public Home_DeviceOverview() {
            InitializeComponent();
            DataContext = new Home_DeviceOverview_ViewModel(this);
            m_l8_status_delay = L8_CC_Settings.Default.Status_Thread_Delay;
        }

        private Home_DeviceOverview_ViewModel ViewModel {
            get { return (Home_DeviceOverview_ViewModel)DataContext; }
        }

        /// <summary>
        /// setParent runs on every load so this page and its view model become current again. The
        /// rest runs once per control instance, guarded by ctrl_loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            setParent();
            if (ctrl_loaded) {
                return;
            }
            ctrl_loaded = true;

            // A port value of "-" means it is not set. The welcome dialog opens only when neither
            // port is set.
            if (L8_CC_Settings.Default.BT_Com_Port == "-" && L8_CC_Settings.Default.USB_Com_Port == "-") {
                ConnectionSettings_dlg("Welcome to L8 Control Center");
            }

            ViewModel.BT_connect_tooltip = "BT (" + L8_CC_Settings.Default.BT_Com_Port + ")";
            ViewModel.USB_connect_tooltip = "USB (" + L8_CC_Settings.Default.USB_Com_Port + ")";
        }

        /// <summary>
        /// Returns false while the control is not yet in a window. The window is cached after the
        /// first success, but the page and view model are registered as current on every call.
        /// </summary>
        private bool setParent() {
            if (m_parent == null) {
                m_parent = (MainWindow)Window.GetWindow(this);
                if (m_parent == null) {
                    return false;
                }
            }
            m_parent.current_page = this;
            m_parent.current_viewmodel = (NotifyPropertyChanged)DataContext;
            return true;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e) {
        }

        /// <summary>
        /// The thread is stopped only if one was started, because Stop_status_thread needs a
        /// non-null field.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e) {
            if (m_l8_status_thread != null) {
                Stop_status_thread();
            }
        }

        /// <summary>
        /// Before the first Loaded, m_parent is null, so no thread starts. The tooltips are
        /// refreshed here too because the body of Loaded runs only once.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e) {
            if (m_parent == null) {
                return;
            }
            ViewModel.BT_connect_tooltip = "BT (" + L8_CC_Settings.Default.BT_Com_Port + ")";
            ViewModel.USB_connect_tooltip = "USB (" + L8_CC_Settings.Default.USB_Com_Port + ")";
            Start_status_thread();
        }

        /// <summary>
        /// Leaving is cancelled while the port is closed, unless the target is the app settings
        /// page.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e) {
            if (e.Source.OriginalString == "/Pages/9_AppSettings.xaml") {
                return;
            }
            if (!m_parent.m_serialPort.IsOpen) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Invoke runs UpdateBattery on the image's dispatcher and blocks the caller until it
        /// finishes.
        /// </summary>
        public void UpdateBattery_callback() {
            Image_Battery.Dispatcher.Invoke(new UpdateBatteryCallback(UpdateBattery));
        }

        /// <summary>
        /// Levels: 80 and up is three bars, 50-79 two, 30-49 one, 20-29 zero, and below 20 red. For
        /// example, 55 gives l8.bat.2.png. An exception stops the update where it happened, so some
        /// images may keep their old state.
        /// </summary>
        private void UpdateBattery() {
            try {
                var viewModel = ViewModel;
                string batteryImage;
                if (viewModel.BAT_Percent >= 80) {
                    batteryImage = "l8.bat.3.png";
                } else if (viewModel.BAT_Percent >= 50) {
                    batteryImage = "l8.bat.2.png";
                } else if (viewModel.BAT_Percent >= 30) {
                    batteryImage = "l8.bat.1.png";
                } else if (viewModel.BAT_Percent >= 20) {
                    batteryImage = "l8.bat.0.png";
                } else {
                    batteryImage = "l8.bat.0.r.png";
                }
                Image_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Assets/" + batteryImage));
                Image_Battery.ToolTip = viewModel.BAT_Percent.ToString() + "%";

                if (viewModel.BAT_Charge == "Charging") {
                    Image_Battery_Charge.Visibility = Visibility.Visible;
                    Image_Battery_Charge.ToolTip = "Charging";
                } else if (viewModel.BAT_Charge == "Charge Complete") {
                    Image_Battery_Charge.Visibility = Visibility.Visible;
                    Image_Battery.Source = new BitmapImage(new Uri("pack://application:,,,/Assets/l8.bat.3.g.png"));
                    Image_Battery_Charge.ToolTip = "Charge complete";
                } else {
                    Image_Battery_Charge.Visibility = Visibility.Hidden;
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// A non-null field means a thread is already running, so at most one exists. As a
        /// background thread it does not keep the process alive.
        /// </summary>
        public void Start_status_thread() {
            if (m_l8_status_thread != null) {
                return;
            }
            m_parent.current_viewmodel = (NotifyPropertyChanged)DataContext;
            m_l8_status_thread = new Thread(new ThreadStart(L8_status_handler));
            m_l8_status_thread.IsBackground = true;
            m_l8_status_thread.Start();
        }

        /// <summary>
        /// Clearing the field lets Start_status_thread create a new thread later.
        /// </summary>
        public void Stop_status_thread() {
            m_l8_status_thread.Abort();
            m_l8_status_thread = null;
        }

        private void L8_status_handler() {
            // This waits 300 ms before the first query.
            Thread.Sleep(300);
            while (true) {
                // The power-off branch does not sleep, so querying resumes on the next pass.
                if (power_off_request) {
                    Disconnect_Click();
                    power_off_request = false;
                } else {
                    // Queries are sent only while the protocol object exists and is running.
                    if (m_parent.m_rlp != null && m_parent.m_rlp.m_bRunning) {
                        m_parent.m_rlp.QueryL8Voltage();
                        m_parent.m_rlp.QueryL8ChargeStatus();
                    }
                    Thread.Sleep(m_l8_status_delay);
                }
            }
        }

        private void Button_1_Connect_BT_Click(object sender, RoutedEventArgs e) {
            // Any value not starting with "COM", such as "-", counts as unset.
            if (!L8_CC_Settings.Default.BT_Com_Port.StartsWith("COM")) {
                ShowSettingsOrOpenAppSettings();
                return;
            }
            Connect_Click("BT");
        }

        private void Button_1_Connect_USB_Click(object sender, RoutedEventArgs e) {
            if (!L8_CC_Settings.Default.USB_Com_Port.StartsWith("COM")) {
                ShowSettingsOrOpenAppSettings();
                return;
            }
            Connect_Click("USB");
        }

        private void ShowSettingsOrOpenAppSettings() {
            ConnectionSettings_dlg("Connections Settings");
            // The app settings page opens only if the dialog left both ports unset and no port is
            // open.
            if (!L8_CC_Settings.Default.BT_Com_Port.StartsWith("COM") && !L8_CC_Settings.Default.USB_Com_Port.StartsWith("COM")) {
                ModernFrame frame = NavigationHelper.FindFrame(null, this);
                if (frame != null && !m_parent.m_serialPort.IsOpen) {
                    frame.Source = new Uri("/Pages/9_AppSettings.xaml", UriKind.Relative);
                }
            }
        }

        private void Button_1_Disconnect_Click(object sender, RoutedEventArgs e) {
            Disconnect_Click();
        }

        /// <summary>
        /// Stop_SLCP runs only on an open port, and its errors are ignored. The UI is always reset
        /// to disconnected.
        /// </summary>
        private void Disconnect_Click() {
            if (m_parent.m_serialPort.IsOpen) {
                try {
                    m_parent.Stop_SLCP();
                } catch (Exception) {
                }
            }
            UI_Disconnect();
        }

        private void Connect_Click(string connection) {
            if (!setParent()) {
                return;
            }
            // Clears the red colour left by an earlier failed attempt.
            label_connection_status.Foreground = Brushes.Black;
            try {
                progressBar_connecting.Visibility = Visibility.Visible;
                if (m_parent.Start_SLCP(connection)) {
                    // A leftover power-off request would make the status thread disconnect right
                    // after connecting.
                    power_off_request = false;
                    Start_status_thread();
                    UI_Connect();
                    return;
                }
            } catch (Exception) {
            }
            // Failure and exceptions both end here, showing the port that was tried.
            UI_Disconnect();
            label_connection_status.Foreground = Brushes.Red;
            ViewModel.connection_status = "Can't connect to L8 (" + m_parent.m_serialPort.PortName + ")";
        }

        private void UI_Disconnect() {
            try {
                label_connection_status.Foreground = Brushes.Black;
                Image_1_L8Main.Source = new BitmapImage(new Uri("pack://application:,,,/Assets/l8.overview.off.png"));
                Image_1_L8Main.Opacity = 0.5;
                button_connect_bt.Visibility = Visibility.Visible;
                button_connect_usb.Visibility = Visibility.Visible;
                button_disconnect.Visibility = Visibility.Hidden;
                Image_Battery.Visibility = Visibility.Hidden;
                Image_Battery_Charge.Visibility = Visibility.Hidden;

                var viewModel = ViewModel;
                viewModel.connection_status = "Disconnected";
                viewModel.L8_UID = "-";
                viewModel.version_hw = "-";
                viewModel.version_fw = "-";
                viewModel.version_bl = "-";
                viewModel.version_fm = "-";
                // A single space matches neither "Charging" nor "Charge Complete", so the charge
                // icon stays hidden.
                viewModel.BAT_Charge = " ";

                GridButtons.IsEnabled = false;
                progressBar_connecting.Visibility = Visibility.Hidden;
            } catch (Exception) {
            }
        }

        private void UI_Connect() {
            try {
                Image_1_L8Main.Source = new BitmapImage(new Uri("pack://application:,,,/Assets/l8.overview.on.png"));
                Image_1_L8Main.Opacity = 1d;
                button_connect_bt.Visibility = Visibility.Hidden;
                button_connect_usb.Visibility = Visibility.Hidden;
                button_disconnect.Visibility = Visibility.Visible;
                Image_Battery.Visibility = Visibility.Visible;
                ViewModel.connection_status = "Connected (" + m_parent.m_serialPort.PortName + ")";
                GridButtons.IsEnabled = true;
                progressBar_connecting.Visibility = Visibility.Hidden;
            } catch (Exception) {
            }
        }

        private void Button_1_Brightness_Click(object sender, RoutedEventArgs e) {
            // Content "High" sends 0. Any other content sends 1.
            if ((string)((Button)sender).Content == "High") {
                m_parent.m_rlp.SetBrightness(0);
                return;
            }
            m_parent.m_rlp.SetBrightness(1);
        }

        private void Button_1_ClearMatrix_Click(object sender, RoutedEventArgs e) {
            try {
                m_parent.m_rlp.ClearRGBMatrix(false);
            } catch (Exception) {
            }
        }

        private void Button_1_ClearSuperLED_Click(object sender, RoutedEventArgs e) {
            try {
                var led = new LANSAVAN.SLCP.RGBLed { r = 0, g = 0, b = 0 };
                m_parent.m_rlp.SetSuperLed(led);
            } catch (Exception) {
            }
        }

        private void Button_1_PowerOFF_Click(object sender, RoutedEventArgs e) {
            // The flag is set before PowerOff so the status thread runs Disconnect_Click on its
            // next pass.
            power_off_request = true;
            m_parent.m_rlp.PowerOff();
            UI_Disconnect();
        }

        private void ConnectionSettings_dlg(string title) {
            new ModernDialog {
                Title = title,
                Content = new DialogSettingsConnections()
            }.ShowDialog();
        }
    }
}
