/*
 * Owns the serial link to the device and the SLCP protocol object that runs over it. Start_SLCP
 * opens the COM port named in the saved settings, gives the port's Write and Read plus
 * OnSLCPCommand to a new SLCP, starts it and sends the first queries. Stop_SLCP, which also runs
 * when the window closes, tears both down. OnSLCPCommand decodes each incoming command by id and
 * pushes the result into current_viewmodel; if that is not the view model type the case expects,
 * the value is dropped. Trace messages are the exception: they are stored in _traces whatever page
 * is shown.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Media;
using System.IO.Ports; 
using FirstFloor.ModernUI.Presentation;
using System.ComponentModel;
using FirstFloor.ModernUI.App.Pages;
using FirstFloor.ModernUI.App.Content;
using System.Collections.Generic;

using LANSAVAN.SLCP;


namespace FirstFloor.ModernUI.App
{
    public partial class MainWindow

    {
        #region Variables Miembro
        
        /// <summary>
        /// Null until Start_SLCP builds it, and null again only after a Stop that succeeds.
        /// </summary>
        public SLCP m_rlp;

        /// <summary>
        /// Created once and reused on every Start_SLCP, which sets PortName just before opening it.
        /// </summary>
        public SerialPort m_serialPort;

        public String UID = "-";

        /// <summary>
        /// Filled by the trace-message case: type and code come from the first two payload bytes,
        /// text stays empty, and timestamp is local time at receipt.
        /// </summary>
        public struct Trace_Msg
        {
            public int type;
            public int code;
            public String text;
            public DateTime timestamp;
        }

        // Current Page y ViewModel
        public UserControl current_page;
        /// <summary>
        /// OnSLCPCommand casts this with "as". A different type yields null, and the resulting
        /// NullReferenceException is swallowed by the empty catch in each case, so the update is
        /// lost.
        /// </summary>
        public NotifyPropertyChanged current_viewmodel;


        // Battery Levels        
        public int[] _battery_levels_standby = new int[] {
                                                    3846, 3862, 3872, 3876, 3894, 3912, 3930, 3968, 3996, 4074
                                                };

        public int[] _battery_levels_charging = new int[] {
                                                    3846, 3862, 3872, 3876, 3894, 3912, 3930, 3968, 3996, 4074
                                                };

        
        /// <summary>
        /// Grows by one entry per trace message received.
        /// </summary>
        public List <Trace_Msg> _traces = new List<Trace_Msg>();
        #endregion

        #region MainWindow

        public MainWindow()
        {            
            InitializeComponent();
            
            var rand = new Random();

            // Seleccion Accent aleatorio al arrancar la aplicaciòn
            int col = rand.Next(0, 20);

            
            var avm = new SettingsAppearanceViewModel();
            // Random.Next(0, 20) yields 0 to 19, so AccentColors must hold at least 20 entries or
            // this indexer throws.
            AppearanceManager.Current.AccentColor = avm.AccentColors[col];

            // Comunicación Serie
            m_rlp = null;
            m_serialPort = new SerialPort();
        }
        #endregion



        #region SLCP Command
        /// <summary>
        /// Each payload cast or byte read sits outside the inner try blocks, so a payload of the
        /// wrong type or length lands in the outer catch instead.
        /// </summary>
        public void OnSLCPCommand(SLCP.SLCPCommand command)
        {         
            
            try
            {
                switch (command.id)
                {
                    case SLCP.SLCP_COMMAND.CMD_L8_UID_RESPONSE: // 0x4F
                        #region TG_HEART
                        // Payload bytes 0–6 and 7–11 become hex without dashes, joined by "-": 14
                        // hex digits, a dash, then 10. Fewer than 12 bytes makes BitConverter
                        // throw.
                        String l8_uid = BitConverter.ToString((byte[])command.info, 0, 7).Replace("-", "") + 
                                        "-" + 
                                        BitConverter.ToString((byte[])command.info, 7, 5).Replace("-", "");

                        try
                        {
                            (current_viewmodel as Home_DeviceOverview_ViewModel).L8_UID = l8_uid;
                        }
                        catch
                        {
                        }
                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_VERSIONS_RESPONSE: // 0x61

                        #region TG_VERSION_RESPONSE
                        
                        // Minor parts are padded to two digits: bytes 3 and 4 holding 1 and 5 give
                        // "1.05", and firmware bytes 2, 1, 7 give "2.01.07".
                        try
                        {
                            (current_viewmodel as Home_DeviceOverview_ViewModel).version_hw = String.Format("{0:0}.{1:00}",
                                                                                                     ((byte[])command.info)[3],
                                                                                                     ((byte[])command.info)[4]);

                            (current_viewmodel as Home_DeviceOverview_ViewModel).version_bl = String.Format("{0:0}.{1:00}",
                                                                                                     ((byte[])command.info)[5],
                                                                                                     ((byte[])command.info)[6]);

                            (current_viewmodel as Home_DeviceOverview_ViewModel).version_fw = String.Format("{0:0}.{1:00}.{2:00}",
                                                                                                     ((byte[])command.info)[0],
                                                                                                     ((byte[])command.info)[1],
                                                                                                     ((byte[])command.info)[2]);

                            (current_viewmodel as Home_DeviceOverview_ViewModel).version_fm = String.Format("{0:0}.{1:00}",
                                                                                                     ((byte[])command.info)[7],
                                                                                                     ((byte[])command.info)[8]);

                        }
                        catch
                        {
                        }
                        
                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE: // 0x47

                        #region TG_BATTERY_RESPONSE    
                        // Big-endian 16-bit value from bytes 0 and 1, cast to short so values from
                        // 0x8000 up turn negative; 0x0F and 0x3C give 3900. Byte 2 is the percent.
                        int vbat = (short)(((byte[])command.info)[0] << 8 | ((byte[])command.info)[1]);
                        int pbat = ((byte[])command.info)[2];

                        try
                        {
                            (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Voltage = vbat;
                            (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Percent = pbat;
                        }
                        catch
                        {
                        }

                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_BATCHG_RESPONSE: // 0x76
                        #region TG_BATTERY_CHARGE
                        // Unboxing needs info to hold exactly a boxed short; any other boxed type
                        // throws InvalidCastException.
                        int st = (short)command.info;

                        try
                        {
                            // 6, 7 and 15 blank the text, 10, 12 and 14 set a message, and any
                            // other status leaves BAT_Charge as it was.
                            switch (st)
                            {
                                case 6:
                                    (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Charge = " ";
                                    break;
                                case 10:
                                    (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Charge = "Charging";
                                    break;
                                case 12:
                                    (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Charge = "Charge Complete";
                                    break;
                                case 14:
                                    (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Charge = "Charge Fault!!";
                                    break;
                                case 7:
                                case 15:
                                    (current_viewmodel as Home_DeviceOverview_ViewModel).BAT_Charge = " ";
                                    break;
                            }
                        }
                        catch
                        {
                        }
                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_ACC_RESPONSE: // 0x4D
                        #region TG_SENSORS_ACCEL                        
                        Acc_Info acc_info = (Acc_Info)command.info;

                        try
                        {
                            (current_viewmodel as Sensors_Sensors_ViewModel).Acc_info = acc_info;
                        }
                        catch
                        {
                        }
                        
                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_AMBIENT_RESPONSE: // 0x51

                        #region TG_SENSORS_LIGHT

                        Light_Info light_info = (Light_Info)command.info;

                        try
                        {
                            (current_viewmodel as Sensors_Sensors_ViewModel).Ambient_Light = light_info;
                        }
                        catch
                        {
                        }

                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_PROX_RESPONSE: // 0x53
                        #region TG_SENSORS_PROXIMITY
                        light_info = (Light_Info)command.info;

                        // If the current page is not the sensors page, the null reference falls to
                        // this catch, which tries the settings view model. If that also fails, the
                        // exception reaches the outer catch.
                        try
                        {
                            (current_viewmodel as Sensors_Sensors_ViewModel).Proximity = light_info;
                        }
                        catch
                        {
                            (current_viewmodel as Settings_Sensors_ViewModel).Proximity = light_info;
                        }
                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_MIC_RESPONSE: // 0x65
                        #region TG_SENSORS_NOISE

                        short noise = (short)command.info;

                        try
                        {
                            (current_viewmodel as Sensors_Sensors_ViewModel).Noise = noise;
                        }
                        catch
                        {
                        }
                        break;
                        #endregion
                        
                    case SLCP.SLCP_COMMAND.CMD_L8_TEMP_RESPONSE: // 0x49
                        #region TG_SENSORS_TEMP TEMP

                        // Payload is in tenths of a degree Celsius, so 235 becomes 23.5.
                        short temp = (short) command.info;

                        try
                        {
                            (current_viewmodel as Sensors_Sensors_ViewModel).Temperature = temp / 10.0;
                        }
                        catch
                        {
                        }

                        break;
                        #endregion
                        
                    case SLCP.SLCP_COMMAND.CMD_L8_TRACE_MSG: // 0x84
                        #region TG_TRACE_PERSIST TRACES

                        Trace_Msg trace;

                        // Stored whatever page is current; no view model is involved.
                        trace.type = ((byte[])command.info)[0];
                        trace.code = ((byte[])command.info)[1];
                        trace.text = "";
                        trace.timestamp = DateTime.Now;
                        _traces.Add(trace);

                        break;
                        #endregion

                    case SLCP.SLCP_COMMAND.CMD_L8_NOTIFAPPS_SILENCE_RESPONSE: // 0xA7
                        #region TG_NOTIFY_SETTINGS_GLOBAL
                        // The payload is a silence flag, so true disables notifications and false
                        // enables them.
                        try
                        {
                            (current_viewmodel as Notifications_List_ViewModel).notifs_enable = !(bool)command.info;
                        }
                        catch
                        {
                        }

                        #endregion
                        break;

                    case SLCP.SLCP_COMMAND.CMD_L8_NOTIFAPPS_NUM_RESPONSE: // 0x96
                        #region RGB_Notifications_Devices
                        try
                        {
                            // Numero de aplicaciones...
                            (current_viewmodel as Notifications_List_ViewModel).notif_apps_num = ((byte[])(command.info))[0];

                        }
                        catch
                        {
                        }

                        #endregion
                        break;

                    case SLCP.SLCP_COMMAND.CMD_L8_NOTIFAPP_RESPONSE: // 0x94
                        #region TG_NOTIFY_SETTINGS_APP
                        Notifications_List_ViewModel.notifiable_app n_apps;

                        // Valor Inicial..
                        int lon = ((byte[])command.info)[0];

                        // Byte 0 gives the bundle length lon, and bytes 1 to lon hold its UTF-8
                        // text.
                        var bundle = System.Text.Encoding.UTF8.GetString((byte[])command.info, 1, lon);


                        n_apps.idx = 0;
                        n_apps.bundle = bundle;

                        n_apps.enable = false;
                        // The LED grid takes 64 × 2 = 128 bytes after the bundle, and the flag
                        // sits 3 bytes past it: with lon = 10 it is index 142. Only exactly 0x01
                        // enables the app.
                        if (((byte[])(command.info))[1 + lon + 128 + 3] == 0x01)
                            n_apps.enable = true;

                        // Builds an 8 × 8 grid row by row, before the loop below fills every cell.
                        n_apps.l8ty = new RGBLed[8][];

                        for(int j =0; j<8; j++)
                        {
                            n_apps.l8ty[j] = new RGBLed[8];
                        }


                        for(int i=0; i<8; i++)
                        {
                            for(int j=0; j<8; j++)
                            {
                                // Cell (i, j) uses two bytes from 1 + lon + (i·8 + j)·2; with lon
                                // = 10, cell (1, 2) reads bytes 31 and 32. b takes the whole first
                                // byte, while g and r take the high and low nibbles of the second.
                                n_apps.l8ty[i][j].b = ((byte[])(command.info))[1 + lon + (i * 8 + j) * 2];

                                n_apps.l8ty[i][j].g = ((byte[])(command.info))[1 + lon + (i * 8 + j) * 2 + 1] >> 4;
                                n_apps.l8ty[i][j].r = ((byte[])(command.info))[1 + lon + (i * 8 + j) * 2 + 1] & 0x0F;

                                // Each value v becomes v·16 + v, so a nibble 0xF becomes 255 and
                                // 0x8 becomes 136.
                                n_apps.l8ty[i][j].b = n_apps.l8ty[i][j].b * 16 + n_apps.l8ty[i][j].b;
                                n_apps.l8ty[i][j].g = n_apps.l8ty[i][j].g * 16 + n_apps.l8ty[i][j].g;
                                n_apps.l8ty[i][j].r = n_apps.l8ty[i][j].r * 16 + n_apps.l8ty[i][j].r;
                            }
                        }

                        try
                        {
                            (current_viewmodel as Notifications_List_ViewModel).current_notif_app = n_apps;
                        }

                        catch
                        {
                        }

                        #endregion
                        break;

                    case SLCP.SLCP_COMMAND.CMD_L8_SENSORS_THRESHOLDS_RESPONSE: // 0xA3
                        #region TG_SENSORS_TH

                        Sensors_Th th = (Sensors_Th)command.info;

                        try
                        {
                            (current_viewmodel as Settings_Sensors_ViewModel).Sensors_Th = th;
                        }
                        catch
                        {
                        }
                        #endregion
                        break;

                    case SLCP.SLCP_COMMAND.CMD_L8_NOTIFAPPS_NUM_QUERY: // 0x95
                        #region TG_NOTIFY_ACK
                        
                        #endregion
                        break;
                }
            }
            catch (Exception exc)
            {
                // Any exception not caught inside a case ends up here; it is written to the
                // console and that command is dropped.
                Console.WriteLine(exc.Message);
            }
        }
        #endregion

        #region Start_Stop_SLCP
        /// <summary>
        /// Only "BT" selects the Bluetooth port setting; any other string uses the USB port.
        /// Returns false if setting the name or opening the port fails, including on a port already
        /// open, or if Start throws, which closes the port again. If only the queries fail, it
        /// shows a message and still returns true.
        /// </summary>
        public bool Start_SLCP(String connection)
        {

            try
            {
                if (connection == "BT")
                    m_serialPort.PortName = L8_CC_Settings.Default.BT_Com_Port;
                else
                    m_serialPort.PortName = L8_CC_Settings.Default.USB_Com_Port;

                m_serialPort.Open();
            }
            catch (Exception)
            {
                return false;
            }


            // Responses read through the port's Read come back into OnSLCPCommand through this
            // delegate.
            m_rlp = new SLCP(new SLCP.WriteFunction(m_serialPort.Write),
                             new SLCP.ReadFunction(m_serialPort.Read),
                             new SLCP.OnCommand(OnSLCPCommand),
                             null,
                             null);

            try
            {
                m_rlp.Start();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error (001): " + ex.Message);
                // Closing here lets a later Start_SLCP open the same port again.
                m_serialPort.Close();
                return false;
            }

            try
            {
                // Answers arrive later through OnSLCPCommand and reach the overview page only if
                // it is current_viewmodel at that time.
                m_rlp.QueryL8MCUID();
                m_rlp.QueryL8Versions();
                m_rlp.QueryL8InitStatus();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error (002): " + ex.Message);
                return true;
            }

            return true;
        }

        public void Stop_SLCP()
        {
            // Closing and stopping sit in separate try blocks, so a failed Close still lets Stop
            // run.
            try
            {
                m_serialPort.Close();
            }
            catch (Exception)
            {

            }

            try
            {
                // If Start_SLCP never built m_rlp, this throws NullReferenceException, which is
                // swallowed. m_rlp is cleared only after Stop returns normally.
                m_rlp.Stop();
                m_rlp = null;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Miscellaneous...
        private void MainWindow1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Ensures the port is closed and the protocol stopped when the window closes.
            Stop_SLCP();
        }
        #endregion  
       
    }
}
