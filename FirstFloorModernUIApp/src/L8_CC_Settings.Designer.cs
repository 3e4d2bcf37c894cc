namespace FirstFloor.ModernUI.App {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class L8_CC_Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static L8_CC_Settings defaultInstance = ((L8_CC_Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new L8_CC_Settings())));
        
        public static L8_CC_Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-")]
        public string BT_Com_Port {
            get {
                return ((string)(this["BT_Com_Port"]));
            }
            set {
                this["BT_Com_Port"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-")]
        public string USB_Com_Port {
            get {
                return ((string)(this["USB_Com_Port"]));
            }
            set {
                this["USB_Com_Port"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int Status_Thread_Delay {
            get {
                return ((int)(this["Status_Thread_Delay"]));
            }
            set {
                this["Status_Thread_Delay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int Sensors_Thread_Delay {
            get {
                return ((int)(this["Sensors_Thread_Delay"]));
            }
            set {
                this["Sensors_Thread_Delay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ºC")]
        public string Temp_Unit {
            get {
                return ((string)(this["Temp_Unit"]));
            }
            set {
                this["Temp_Unit"] = value;
            }
        }
    }
}
