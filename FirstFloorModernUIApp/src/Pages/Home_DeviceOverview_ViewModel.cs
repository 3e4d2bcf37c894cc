namespace FirstFloor.ModernUI.App.Pages
{
    using FirstFloor.ModernUI.Presentation;

    /// <summary>
    /// View model for the device overview page. Its values start as UI_Disconnect leaves them, and
    /// a new battery percent or charge status redraws the page's battery icon.
    /// </summary>
    public class Home_DeviceOverview_ViewModel : NotifyPropertyChanged
    {
        private Home_DeviceOverview m_parent;

        public Home_DeviceOverview_ViewModel(System.Windows.Controls.UserControl parent)
        {
            m_parent = (Home_DeviceOverview)parent;
        }

        private string _l8_uid = "-";
        private string _version_hw = "-";
        private string _version_fw = "-";
        private string _version_bl = "-";
        private string _version_fm = "-";
        private int _bat_voltage;
        private int _bat_percent;
        private string _bat_charge = " ";
        private string _connection_status = "Disconnected";
        private string _bt_connect_tooltip;
        private string _usb_connect_tooltip;

        public string L8_UID
        {
            get { return _l8_uid; }

            set
            {
                _l8_uid = value;

                OnPropertyChanged("L8_UID"); // pass either the property name, or member name
            }
        }

        public string version_hw
        {
            get { return _version_hw; }

            set
            {
                _version_hw = value;

                OnPropertyChanged("version_hw"); // pass either the property name, or member name
            }
        }

        public string version_fw
        {
            get { return _version_fw; }

            set
            {
                _version_fw = value;

                OnPropertyChanged("version_fw"); // pass either the property name, or member name
            }
        }

        public string version_bl
        {
            get { return _version_bl; }

            set
            {
                _version_bl = value;

                OnPropertyChanged("version_bl"); // pass either the property name, or member name
            }
        }

        public string version_fm
        {
            get { return _version_fm; }

            set
            {
                _version_fm = value;

                OnPropertyChanged("version_fm"); // pass either the property name, or member name
            }
        }

        public int BAT_Voltage
        {
            get { return _bat_voltage; }

            set
            {
                _bat_voltage = value;

                OnPropertyChanged("BAT_Voltage"); // pass either the property name, or member name
            }
        }

        public int BAT_Percent
        {
            get { return _bat_percent; }

            set
            {
                _bat_percent = value;

                OnPropertyChanged("BAT_Percent"); // pass either the property name, or member name

                m_parent.UpdateBattery_callback();
            }
        }

        public string BAT_Charge
        {
            get { return _bat_charge; }

            set
            {
                _bat_charge = value;

                OnPropertyChanged("BAT_Charge"); // pass either the property name, or member name

                m_parent.UpdateBattery_callback();
            }
        }

        public string connection_status
        {
            get { return _connection_status; }

            set
            {
                _connection_status = value;

                OnPropertyChanged("connection_status"); // pass either the property name, or member name
            }
        }

        public string BT_connect_tooltip
        {
            get { return _bt_connect_tooltip; }

            set
            {
                _bt_connect_tooltip = value;

                OnPropertyChanged("BT_connect_tooltip"); // pass either the property name, or member name
            }
        }

        public string USB_connect_tooltip
        {
            get { return _usb_connect_tooltip; }

            set
            {
                _usb_connect_tooltip = value;

                OnPropertyChanged("USB_connect_tooltip"); // pass either the property name, or member name
            }
        }
    }
}
