namespace BelneVel.Dtms.ProfibusCP5614.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProfibusCP5614DtmResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProfibusCP5614DtmResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.Dtms.ProfibusCP5614.Resources.ProfibusCP5614DtmResources", typeof(ProfibusCP5614DtmResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CommunicationDtm_UI_CheckConfigurationData {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_CheckConfigurationData", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_MasterSettings {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_MasterSettings", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_MasterUsed {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_MasterUsed", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_OnErrorClearOut {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_OnErrorClearOut", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveDataConsistence {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveDataConsistence", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveErrorAction {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveErrorAction", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveIODataWidth {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveIODataWidth", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveModulAddress {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveModulAddress", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveSettings {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveSettings", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveStateTimeout {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveStateTimeout", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_SlaveUsed {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_SlaveUsed", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_WaitForSlaves {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_WaitForSlaves", resourceCulture);
            }
        }
        
        internal static string CommunicationDtm_UI_WatchdogTime {
            get {
                return ResourceManager.GetString("CommunicationDtm_UI_WatchdogTime", resourceCulture);
            }
        }
        
        internal static string DeviceDtm_UI_DeviceSettings {
            get {
                return ResourceManager.GetString("DeviceDtm_UI_DeviceSettings", resourceCulture);
            }
        }
        
        internal static string DeviceDtm_UI_IsActive {
            get {
                return ResourceManager.GetString("DeviceDtm_UI_IsActive", resourceCulture);
            }
        }
        
        internal static string DeviceDtm_UI_SlaveName {
            get {
                return ResourceManager.GetString("DeviceDtm_UI_SlaveName", resourceCulture);
            }
        }
        
        internal static string DeviceDtm_UI_SlaveNumber {
            get {
                return ResourceManager.GetString("DeviceDtm_UI_SlaveNumber", resourceCulture);
            }
        }
    }
}
