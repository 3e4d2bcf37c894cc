using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using LANSAVAN.SLCP;

namespace FirstFloor.ModernUI.App.Pages
{
    /// <summary>
    /// Interaction logic for 2_sensors_sensors.xaml
    /// </summary>
    public partial class SensorsSensors : UserControl, IContent
    {
        private MainWindow m_parent;
        private Sensors_Sensors_ViewModel m_viewmodel;

        /// <summary>
        /// Queries the checked sensors while the page is shown. It is kept once aborted, so the
        /// view model reads IsAlive as false when a late accelerometer reading arrives.
        /// </summary>
        public Thread m_l8_sensors_thread;

        public SensorsSensors()
        {
            InitializeComponent();

            // The sensor thread reads the Checked_* flags through this field, not DataContext,
            // which only the UI thread may read.
            m_viewmodel = new Sensors_Sensors_ViewModel(this);
            this.DataContext = m_viewmodel;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setParent();

            var frame = NavigationHelper.FindFrame(null, this);

            if (frame != null && m_parent.m_serialPort.IsOpen == false) // not connected send back to start page
            {
                frame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
                return;
            }

            // Loaded runs on every visit, so the thread starts each time the page is shown.
            Start_sensors_thread();
        }

        private bool setParent()
        {
            if (m_parent == null)
            {
                m_parent = (MainWindow)Window.GetWindow(this);
            }

            if (m_parent == null)
            {
                return false;
            }

            m_parent.current_page = this;

            m_parent.current_viewmodel = m_viewmodel;

            return true;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (m_l8_sensors_thread != null)
            {
                m_l8_sensors_thread.Abort();
            }
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        private void Start_sensors_thread()
        {
            if (m_l8_sensors_thread != null && m_l8_sensors_thread.IsAlive)
            {
                return;
            }

            m_l8_sensors_thread = new Thread(new ThreadStart(L8_sensors_handler));
            m_l8_sensors_thread.IsBackground = true;
            m_l8_sensors_thread.Start();
        }

        private void L8_sensors_handler()
        {
            while (true)
            {
                SLCP rlp = m_parent.m_rlp;
                if (rlp != null && rlp.m_bRunning)
                {
                    if (m_viewmodel.Checked_Acc)
                        rlp.QueryL8Acc();
                    if (m_viewmodel.Checked_Temperature)
                        rlp.QueryL8Temp();
                    if (m_viewmodel.Checked_Ambient_Light)
                        rlp.QueryL8AmbientLight();
                    if (m_viewmodel.Checked_Proximity)
                        rlp.QueryL8Proximity();
                    if (m_viewmodel.Checked_Noise)
                        rlp.QueryL8Noise();
                }

                Thread.Sleep(L8_CC_Settings.Default.Sensors_Thread_Delay);
            }
        }
    }
}
