/*
 * Backs the sensor settings page. It offers fixed lists of thread delays and temperature units,
 * and saves the chosen delay and unit to L8_CC_Settings whenever they are set. The delay is kept
 * both as an int and as a string, and each setter updates the other and announces both. Threshold
 * and proximity readings are pushed in by MainWindow.OnSLCPCommand through Sensors_Th and
 * Proximity, which turn their numbers into strings for display.
 */
namespace FirstFloor.ModernUI.App.Content
{
    using FirstFloor.ModernUI.Presentation;
    using LANSAVAN.SLCP;

    // Controlador
    class Settings_Sensors_ViewModel : NotifyPropertyChanged
    {
        public int _sensors_thread_delay;
        public string _s_sensors_thread_delay;

        #region Access Data

        /// <summary>
        /// Kept as strings so a chosen entry can be bound to s_Sensors_Thread_Delay, whose setter
        /// must be able to parse it as an int.
        /// </summary>
        private string[] _sensor_delays = new string[] { 
                                                         "200",
                                                         "300",
                                                         "400", 
                                                         "500", 
                                                         "600", 
                                                         "700", 
                                                         "800",
                                                         "900",
                                                         "1000", 
                                                         "2000", 
                                                         "3000", 
                                                         "4000", 
                                                         "5000" 
                                                        };

        public string[] Sensor_delays
        {
            get { return _sensor_delays; }

            set
            {
                _sensor_delays = value;
            }
        }

        private string[] _temp_units = new string[] {
                                                      "ºC",
                                                      "ºF"
                                        };

        public string[] Temp_Units
        {
            get { return _temp_units; }

            set
            {
                _temp_units = value;
            }
        }


        public string _temp_unit;

       
        /// <summary>
        /// Setting the int only mirrors it into the string field; unlike s_Sensors_Thread_Delay it
        /// does not write or save L8_CC_Settings.
        /// </summary>
        public int Sensors_Thread_Delay
        {
            get { return _sensors_thread_delay; }

            set
            {
                _sensors_thread_delay = value;
                _s_sensors_thread_delay = _sensors_thread_delay.ToString();
                
                OnPropertyChanged("Sensors_Thread_Delay"); // pass either the property name, or member name
                OnPropertyChanged("s_Sensors_Thread_Delay"); // pass either the property name, or member name
            }
        }

        public string s_Sensors_Thread_Delay
        {
            get { return _s_sensors_thread_delay; }

            set
            {
                _s_sensors_thread_delay = value;

                // int.Parse throws FormatException on empty or non-numeric text and
                // OverflowException beyond int range, so nothing is saved in those cases. For
                // example, "1000" becomes 1000 and is saved.
                _sensors_thread_delay = int.Parse(value);

                L8_CC_Settings.Default.Sensors_Thread_Delay = _sensors_thread_delay;
                L8_CC_Settings.Default.Save();

                OnPropertyChanged("s_Sensors_Thread_Delay"); // pass either the property name, or member name
                OnPropertyChanged("Sensors_Thread_Delay"); // pass either the property name, or member name
            }
        }

        public string Temp_Unit
        {
            get 
            {
                return _temp_unit; 
            }

            set
            {
                // Saved on every set, even with the same value.
                // Sensors_Sensors_ViewModel.Temperature reads this saved unit, and any value other
                // than exactly "ºC" shows Fahrenheit there.
                _temp_unit = value;

                L8_CC_Settings.Default.Temp_Unit = _temp_unit;
                L8_CC_Settings.Default.Save();
                
                OnPropertyChanged("Temp_Unit"); // pass either the property name, or member name
            }
        }
        #endregion

        #region Sensors Access Data

        public Sensors_Th _sensors_th;

        public string _s_prox_max;

        public string _s_prox_min;

        public Sensors_Th Sensors_Th
        {
            get
            {
                return _sensors_th;
            }

            set
            {
                // Both thresholds go through the string properties, whose setters already raise
                // their own notices before the ones below.
                _sensors_th = value;

                s_Prox_Max = _sensors_th.prox_max.ToString();
                s_Prox_Min = _sensors_th.prox_min.ToString();
                                            
                OnPropertyChanged("s_Prox_Max");
                OnPropertyChanged("s_Prox_Min");
                OnPropertyChanged("Sensors_Th");
            }
        }

        public string s_Prox_Max
        {
            get
            {
                return _s_prox_max;
            }

            set
            {
                _s_prox_max = value;
                OnPropertyChanged("s_Prox_Max");
            }
        }

        public string s_Prox_Min
        {
            get
            {
                return _s_prox_min;
            }

            set
            {
                _s_prox_min = value;
                OnPropertyChanged("s_Prox_Min");
            }
        }

        public Light_Info _proximity;

        public Light_Info Proximity
        {
            get { return _proximity; }

            set
            {
                _proximity = value;
                // Shows the raw reading as text, while Sensors_Sensors_ViewModel shows the
                // percent, capped at 100.
                s_Prox_Current = _proximity.raw.ToString();

                OnPropertyChanged("s_Prox_Current");
                OnPropertyChanged("Proximity");
            }
        }

        public string _s_prox_current;

        public string s_Prox_Current
        {
            get
            {
                return _s_prox_current;
            }

            set
            {
                _s_prox_current = value;
                OnPropertyChanged("s_Prox_Current");
            }
        }
        #endregion
    }
}
