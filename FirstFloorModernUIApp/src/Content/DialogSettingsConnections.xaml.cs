using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.Content
{
    /// <summary>
    /// The COM port choices Home shows in a dialog while no port is set. Each choice is saved by
    /// the view model.
    /// </summary>
    public partial class DialogSettingsConnections : UserControl
    {
        public DialogSettingsConnections()
        {
            InitializeComponent();

            List<string> ports = new List<string>(SerialPort.GetPortNames());
            ports.Insert(0, "Select a Port");
            this.DataContext = new Settings_Connections_ViewModel { COM_Ports = ports.ToArray() };
        }
    }
}
