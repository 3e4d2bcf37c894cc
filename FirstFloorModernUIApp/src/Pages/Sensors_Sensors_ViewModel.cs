namespace FirstFloor.ModernUI.App.Pages
{
    using System;

    using FirstFloor.ModernUI.Presentation;
    using System.Windows.Controls;
    using System.Windows;
    using LANSAVAN.SLCP;

    /// <summary>
    /// View model for the sensor page. It keeps the latest raw readings and the formatted strings
    /// the page binds to.
    /// </summary>
    public class Sensors_Sensors_ViewModel : NotifyPropertyChanged
    {
        private SensorsSensors m_parent;

        public Sensors_Sensors_ViewModel(System.Windows.Controls.UserControl parent)
        {
            // The cast throws InvalidCastException unless parent is a SensorsSensors. Acc_info
            // reads the sensor thread through this reference.
            m_parent = (SensorsSensors)parent;
        }
        
        private Acc_Info _acc_info;

        private string _s_acc_x;
        private string _s_acc_y;
        private string _s_acc_z;

        public string s_Acc_X
        {
            get { return _s_acc_x; }

            set
            {
                _s_acc_x = value;

                OnPropertyChanged("s_Acc_X"); // pass either the property name, or member name
            }
        }

        public string s_Acc_Y
        {
            get { return _s_acc_y; }

            set
            {
                _s_acc_y = value;

                OnPropertyChanged("s_Acc_Y"); // pass either the property name, or member name
            }
        }

        public string s_Acc_Z
        {
            get { return _s_acc_z; }

            set
            {
                _s_acc_z = value;

                OnPropertyChanged("s_Acc_Z"); // pass either the property name, or member name
            }
        }

        private Light_Info _proximity;

        private Light_Info _ambient_light;

        /// <summary>
        /// Text shown before the first proximity or light reading arrives.
        /// </summary>
        private string _s_proximity_percent = "0 %";

        private string _s_ambient_light_percent = "0 %";

        private int _noise;

        private double _temperature;

        private string _s_temperature;

        public string s_Temperature
        {
            get { return _s_temperature; }

            set
            {
                _s_temperature = value;

                OnPropertyChanged("s_Temperature"); // pass either the property name, or member name
            }
        }

        public string s_Proximity_percent
        {
            get { return _s_proximity_percent; }

            set
            {
                _s_proximity_percent = value;

                OnPropertyChanged("s_Proximity_percent"); // pass either the property name, or member name
            }
        }

        public string s_Ambient_Light_percent
        {
            get { return _s_ambient_light_percent; }

            set
            {
                _s_ambient_light_percent = value;

                OnPropertyChanged("s_Ambient_Light_percent"); // pass either the property name, or member name
            }
        }

        /// <summary>
        /// Every sensor starts checked.
        /// </summary>
        private bool _checked_acc = true;
        private bool _checked_temperature = true;
        private bool _checked_ambient_light = true;
        private bool _checked_proximity = true;
        private bool _checked_noise = true;

        public bool Checked_Ambient_Light
        {
            get { return _checked_ambient_light; }

            set
            {
                _checked_ambient_light = value;

                OnPropertyChanged("Checked_Ambient_Light"); // pass either the property name, or member name
            }
        }


        public bool Checked_Acc
        {
            get { return _checked_acc; }

            set
            {
                _checked_acc = value;

                OnPropertyChanged("Checked_Acc"); // pass either the property name, or member name
            }
        }

        public bool Checked_Temperature
        {
            get { return _checked_temperature; }

            set
            {
                _checked_temperature = value;

                OnPropertyChanged("Checked_Temperature"); // pass either the property name, or member name
            }
        }

        public bool Checked_Proximity
        {
            get { return _checked_proximity; }

            set
            {
                _checked_proximity = value;

                OnPropertyChanged("Checked_Proximity"); // pass either the property name, or member name
            }
        }

        public bool Checked_Noise
        {
            get { return _checked_noise; }

            set
            {
                _checked_noise = value;

                OnPropertyChanged("Checked_Noise"); // pass either the property name, or member name
            }
        }

        public Light_Info Ambient_Light
        {
            get { return _ambient_light; }

            set
            { 
                _ambient_light = value;
                
                // Formats the percent as "<n> %", e.g. 42 -> "42 %". No clamp is applied here,
                // unlike Proximity.
                s_Ambient_Light_percent = _ambient_light.percent.ToString() + " %";

                OnPropertyChanged("s_Ambient_Light_percent"); // pass either the property name, or member name
                OnPropertyChanged("Ambient_Light");
            }
        }

        public Light_Info Proximity
        {
            get { return _proximity; }

            set
            { 
                _proximity = value;

                // Any percent above 100 is shown as 100. Smaller values, including negatives, pass
                // through unchanged.
                if (_proximity.percent > 100)
                    _proximity.percent = 100;

                s_Proximity_percent = _proximity.percent.ToString() + " %";
                    
                OnPropertyChanged("Proximity");
                OnPropertyChanged("s_Proximity_percent"); // pass either the property name, or member name
            }
        }

        public int Noise
        {
            get { return _noise; }

            set
            {
                _noise = value;
                OnPropertyChanged("Noise");
            }
        }
       
        public double Temperature
        {
            get { return _temperature; }

            set
            {
                _temperature = value;

                // The unit is re-read from settings on every reading, so a changed unit shows on
                // the next value. Only the exact string "ºC" selects Celsius; anything else takes
                // the Fahrenheit branch.
                if (L8_CC_Settings.Default.Temp_Unit == "ºC")
                    s_Temperature = String.Format("{0:0.0} ºC", _temperature);
                else // ºF
                {
                    // _temperature stays in Celsius and only the text is converted. Example: 21.5
                    // -> 1.8 * 21.5 + 32 = 70.7 ºF.
                    double temp = 1.8 * _temperature + 32;
                    s_Temperature = String.Format("{0:0.0} ºF", temp);
                }

                OnPropertyChanged("Temperature"); // pass either the property name, or member name
                OnPropertyChanged("s_Temperature"); // pass either the property name, or member name
            }
        }

               

        public Acc_Info Acc_info
        {
            get { return _acc_info; }

            set
            {
                _acc_info = value;

                // Readings are formatted only while the parent page's sensor thread is alive.
                // Otherwise each axis shows a single space, so old values disappear.
                if (m_parent.m_l8_sensors_thread.IsAlive)
                {
                    // Raw axes are 6-bit two's-complement counts. Values from 32 up wrap by
                    // subtracting 64, e.g. 63 -> -1, 40 -> -24 and 32 -> -32. 32 counts equal 1.5 g:
                    // 16 -> 0.75 g, -24 -> -1.13 g, -1 -> -0.05 g.
                    double AccX = _acc_info.x;
                    double AccY = _acc_info.y;
                    double AccZ = _acc_info.z;

                    // Range: -1,5g a 1,5g
                    // (63) 64 -> -1,5g 

                    if (AccX >= 32.0)
                        AccX = AccX - 64.0;

                    if (AccY >= 32.0)
                        AccY = AccY - 64.0;

                    if (AccZ >= 32.0)
                        AccZ = AccZ - 64.0;

                    AccX = AccX * 1.5 / 32.0;
                    AccY = AccY * 1.5 / 32.0;
                    AccZ = AccZ * 1.5 / 32.0;

                    // These write the fields directly, so the s_Acc_* setters do not fire. The
                    // four notifications at the end of the setter cover them.
                    _s_acc_x = String.Format("{0:0.00} g", AccX);
                    _s_acc_y = String.Format("{0:0.00} g", AccY);
                    _s_acc_z = String.Format("{0:0.00} g", AccZ);
                }
                else
                {
                    _s_acc_x = " ";
                    _s_acc_y = " ";
                    _s_acc_z = " ";
                }

                OnPropertyChanged("Acc_info");
                OnPropertyChanged("s_Acc_X");
                OnPropertyChanged("s_Acc_Y");
                OnPropertyChanged("s_Acc_Z");
            }
        }
         

    }
}
