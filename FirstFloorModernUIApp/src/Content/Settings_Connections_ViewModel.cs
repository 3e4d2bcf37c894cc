/*
 * Keeps the list of selectable COM port names and the chosen Bluetooth and USB ports. Each port
 * choice is written straight into L8_CC_Settings and saved, and MainWindow.Start_SLCP reads the
 * port to open from there.
 */
namespace FirstFloor.ModernUI.App.Content
{
    using FirstFloor.ModernUI.Presentation;

    // Controlador
    internal class Settings_Connections_ViewModel : NotifyPropertyChanged
    {
        #region COM Ports

        private string _BT_COM_Port;
        private string _USB_COM_Port;

        /// <summary>
        /// Starts with two names; assigning COM_Ports replaces the whole array and raises a change
        /// notice so bound lists refresh.
        /// </summary>
        private string[] _COM_Ports = new string[] {
                                                    "COM49",
                                                    "COM70"
                                        };

        public string[] COM_Ports
        {
            get { return _COM_Ports; }

            set
            {
                _COM_Ports = value;
                OnPropertyChanged("COM_Ports"); // pass either the property name, or member name
            }
        }

        public string BT_COM_Port
        {
            get
            {
                return _BT_COM_Port;
            }

            set
            {
                // An unchanged value skips everything, so no save and no notice are made.
                if (_BT_COM_Port != value)
                {
                    // The placeholder is stored and saved as "-". The comparison above runs before
                    // this mapping, so choosing the placeholder while the port is already "-"
                    // still saves and notifies again.
                    if (value == "Select a Port")
                        value = "-";

                    _BT_COM_Port = value;

                    L8_CC_Settings.Default.BT_Com_Port = _BT_COM_Port;
                    L8_CC_Settings.Default.Save();

                    OnPropertyChanged("BT_COM_Port"); // pass either the property name, or member name
                }
            }
        }

        public string USB_COM_Port
        {
            get
            {
                return _USB_COM_Port;
            }

            set
            {
                if (_USB_COM_Port != value)
                {
                    if (value == "Select a Port")
                        value = "-";

                    _USB_COM_Port = value;

                    L8_CC_Settings.Default.USB_Com_Port = _USB_COM_Port;
                    L8_CC_Settings.Default.Save();

                    OnPropertyChanged("USB_COM_Port"); // pass either the property name, or member name
                }
            }
        }

        #endregion
    }
}
