namespace BelneVel.FieldbusMerge.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.FieldbusMerge.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        public static string AddChildsTo {
            get {
                return ResourceManager.GetString("AddChildsTo", resourceCulture);
            }
        }
        
        public static string AddChildToParent {
            get {
                return ResourceManager.GetString("AddChildToParent", resourceCulture);
            }
        }
        
        public static string CalibrationFactorFormat {
            get {
                return ResourceManager.GetString("CalibrationFactorFormat", resourceCulture);
            }
        }
        
        public static string CollapseAll {
            get {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }
        
        public static string CompareConfigurations {
            get {
                return ResourceManager.GetString("CompareConfigurations", resourceCulture);
            }
        }
        
        public static string CompareConnections {
            get {
                return ResourceManager.GetString("CompareConnections", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon ConnectionEditor {
            get {
                object obj = ResourceManager.GetObject("ConnectionEditor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        public static System.Drawing.Icon Controller {
            get {
                object obj = ResourceManager.GetObject("Controller", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string DataTypeFormat {
            get {
                return ResourceManager.GetString("DataTypeFormat", resourceCulture);
            }
        }
        
        public static string DeafultSignalName {
            get {
                return ResourceManager.GetString("DeafultSignalName", resourceCulture);
            }
        }
        
        public static string DeleteChild {
            get {
                return ResourceManager.GetString("DeleteChild", resourceCulture);
            }
        }
        
        public static string DeleteElement {
            get {
                return ResourceManager.GetString("DeleteElement", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon Device_Configuration {
            get {
                object obj = ResourceManager.GetObject("Device_Configuration", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string DiffEtherCatPdoDisabled {
            get {
                return ResourceManager.GetString("DiffEtherCatPdoDisabled", resourceCulture);
            }
        }
        
        public static string DiffEtherCatPdoEnabled {
            get {
                return ResourceManager.GetString("DiffEtherCatPdoEnabled", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpActivation {
            get {
                return ResourceManager.GetString("DiffEtherNetIpActivation", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpAdapterBusTimeout {
            get {
                return ResourceManager.GetString("DiffEtherNetIpAdapterBusTimeout", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpAllowModificationOfSaftyInstance {
            get {
                return ResourceManager.GetString("DiffEtherNetIpAllowModificationOfSaftyInstance", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpBusErrorBitEnabled {
            get {
                return ResourceManager.GetString("DiffEtherNetIpBusErrorBitEnabled", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpBusErrorBitOffset {
            get {
                return ResourceManager.GetString("DiffEtherNetIpBusErrorBitOffset", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpComment {
            get {
                return ResourceManager.GetString("DiffEtherNetIpComment", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpConfigurationInstance {
            get {
                return ResourceManager.GetString("DiffEtherNetIpConfigurationInstance", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpConfigurationSize {
            get {
                return ResourceManager.GetString("DiffEtherNetIpConfigurationSize", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpDeviceName {
            get {
                return ResourceManager.GetString("DiffEtherNetIpDeviceName", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpDeviceNumber {
            get {
                return ResourceManager.GetString("DiffEtherNetIpDeviceNumber", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpGatewayIpAddress {
            get {
                return ResourceManager.GetString("DiffEtherNetIpGatewayIpAddress", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpHealtOffset {
            get {
                return ResourceManager.GetString("DiffEtherNetIpHealtOffset", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpInputInstance {
            get {
                return ResourceManager.GetString("DiffEtherNetIpInputInstance", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpInputOutputSize {
            get {
                return ResourceManager.GetString("DiffEtherNetIpInputOutputSize", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpInputSize {
            get {
                return ResourceManager.GetString("DiffEtherNetIpInputSize", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpNicIpAddress {
            get {
                return ResourceManager.GetString("DiffEtherNetIpNicIpAddress", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpOutputInstance {
            get {
                return ResourceManager.GetString("DiffEtherNetIpOutputInstance", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpOutputSize {
            get {
                return ResourceManager.GetString("DiffEtherNetIpOutputSize", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpScannerBusTimeout {
            get {
                return ResourceManager.GetString("DiffEtherNetIpScannerBusTimeout", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpScannerIpAddress {
            get {
                return ResourceManager.GetString("DiffEtherNetIpScannerIpAddress", resourceCulture);
            }
        }
        
        public static string DiffEtherNetIpSubNetworkMask {
            get {
                return ResourceManager.GetString("DiffEtherNetIpSubNetworkMask", resourceCulture);
            }
        }
        
        public static string DiffResultConfiguration {
            get {
                return ResourceManager.GetString("DiffResultConfiguration", resourceCulture);
            }
        }
        
        public static string DiffResultGatewayAddress {
            get {
                return ResourceManager.GetString("DiffResultGatewayAddress", resourceCulture);
            }
        }
        
        public static string DiffResultModule {
            get {
                return ResourceManager.GetString("DiffResultModule", resourceCulture);
            }
        }
        
        public static string DiffResultModules {
            get {
                return ResourceManager.GetString("DiffResultModules", resourceCulture);
            }
        }
        
        public static string DiffResultNetwork {
            get {
                return ResourceManager.GetString("DiffResultNetwork", resourceCulture);
            }
        }
        
        public static string DiffResultParameters {
            get {
                return ResourceManager.GetString("DiffResultParameters", resourceCulture);
            }
        }
        
        public static string DiffResultSignals {
            get {
                return ResourceManager.GetString("DiffResultSignals", resourceCulture);
            }
        }
        
        public static string DiffResultSubModule {
            get {
                return ResourceManager.GetString("DiffResultSubModule", resourceCulture);
            }
        }
        
        public static string DiffResultSubModules {
            get {
                return ResourceManager.GetString("DiffResultSubModules", resourceCulture);
            }
        }
        
        public static string DiffResultVersion {
            get {
                return ResourceManager.GetString("DiffResultVersion", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon DriverOptions {
            get {
                object obj = ResourceManager.GetObject("DriverOptions", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string DtmVariablesComparerDescription {
            get {
                return ResourceManager.GetString("DtmVariablesComparerDescription", resourceCulture);
            }
        }
        
        public static string EepromComparerDescription {
            get {
                return ResourceManager.GetString("EepromComparerDescription", resourceCulture);
            }
        }
        
        public static string EtherCat_DeviceConfigNode {
            get {
                return ResourceManager.GetString("EtherCat_DeviceConfigNode", resourceCulture);
            }
        }
        
        public static string EtherCat_DriverSettings {
            get {
                return ResourceManager.GetString("EtherCat_DriverSettings", resourceCulture);
            }
        }
        
        public static string EtherCatSlaveControllerComparerDescription {
            get {
                return ResourceManager.GetString("EtherCatSlaveControllerComparerDescription", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon EtherNETIP {
            get {
                object obj = ResourceManager.GetObject("EtherNETIP", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string ExpandAll {
            get {
                return ResourceManager.GetString("ExpandAll", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon FieldDeviceXplorer {
            get {
                object obj = ResourceManager.GetObject("FieldDeviceXplorer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string GatewaySettings {
            get {
                return ResourceManager.GetString("GatewaySettings", resourceCulture);
            }
        }
        
        public static string InternalTopology {
            get {
                return ResourceManager.GetString("InternalTopology", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon LANDALIA {
            get {
                object obj = ResourceManager.GetObject("LANDALIA", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        public static string LoadConfigError {
            get {
                return ResourceManager.GetString("LoadConfigError", resourceCulture);
            }
        }
        
        public static string MacId {
            get {
                return ResourceManager.GetString("MacId", resourceCulture);
            }
        }

        public static string MasterSlaveBusConfig {
            get {
                return ResourceManager.GetString("MasterSlaveBusConfig", resourceCulture);
            }
        }
        
        public static string MergeEAFieldbuses {
            get {
                return ResourceManager.GetString("MergeEAFieldbuses", resourceCulture);
            }
        }
        
        public static string MergeEAFieldbusesDescription {
            get {
                return ResourceManager.GetString("MergeEAFieldbusesDescription", resourceCulture);
            }
        }
        
        public static string MergeFieldbuses {
            get {
                return ResourceManager.GetString("MergeFieldbuses", resourceCulture);
            }
        }
        
        public static string MergeFieldbusesDescription {
            get {
                return ResourceManager.GetString("MergeFieldbusesDescription", resourceCulture);
            }
        }
        
        public static string MergeNodeConfiguration {
            get {
                return ResourceManager.GetString("MergeNodeConfiguration", resourceCulture);
            }
        }
        
        public static string MergeNodeController {
            get {
                return ResourceManager.GetString("MergeNodeController", resourceCulture);
            }
        }
        
        public static string MergeNodeDeviceName {
            get {
                return ResourceManager.GetString("MergeNodeDeviceName", resourceCulture);
            }
        }
        
        public static string MergeNodeEtherNetIpConfig {
            get {
                return ResourceManager.GetString("MergeNodeEtherNetIpConfig", resourceCulture);
            }
        }
        
        public static string MergeNodeEtherNetIpLocalSafetySlave {
            get {
                return ResourceManager.GetString("MergeNodeEtherNetIpLocalSafetySlave", resourceCulture);
            }
        }
        
        public static string MergeNodeEtherNetIpLocalSlave {
            get {
                return ResourceManager.GetString("MergeNodeEtherNetIpLocalSlave", resourceCulture);
            }
        }
        
        public static string MergeNodeEtherNetIpLocalSlaves {
            get {
                return ResourceManager.GetString("MergeNodeEtherNetIpLocalSlaves", resourceCulture);
            }
        }
        
        public static string MergeNodeIOConnection {
            get {
                return ResourceManager.GetString("MergeNodeIOConnection", resourceCulture);
            }
        }
        
        public static string MergeNodeProfinetDeviceStack {
            get {
                return ResourceManager.GetString("MergeNodeProfinetDeviceStack", resourceCulture);
            }
        }
        
        public static string MergeNodeProfinetKRCDevice {
            get {
                return ResourceManager.GetString("MergeNodeProfinetKRCDevice", resourceCulture);
            }
        }
        
        public static string MergeNodeSnmp {
            get {
                return ResourceManager.GetString("MergeNodeSnmp", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon Multiprog {
            get {
                object obj = ResourceManager.GetObject("Multiprog", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string NoSourceFDT {
            get {
                return ResourceManager.GetString("NoSourceFDT", resourceCulture);
            }
        }
        
        public static string NoTargetFDT {
            get {
                return ResourceManager.GetString("NoTargetFDT", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon OrangeIntelligenze {
            get {
                object obj = ResourceManager.GetObject("OrangeIntelligenze", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon password {
            get {
                object obj = ResourceManager.GetObject("password", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string ProfibusAddress {
            get {
                return ResourceManager.GetString("ProfibusAddress", resourceCulture);
            }
        }
        
        public static string ProfibusDeviceIdConflict {
            get {
                return ResourceManager.GetString("ProfibusDeviceIdConflict", resourceCulture);
            }
        }
        
        public static string RemoveConnectionsFrom {
            get {
                return ResourceManager.GetString("RemoveConnectionsFrom", resourceCulture);
            }
        }
        
        public static string RemoveKrcConnections {
            get {
                return ResourceManager.GetString("RemoveKrcConnections", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon Rename {
            get {
                object obj = ResourceManager.GetObject("Rename", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string ResetVariablesIn {
            get {
                return ResourceManager.GetString("ResetVariablesIn", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon RSI {
            get {
                object obj = ResourceManager.GetObject("RSI", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string SaveConfigError {
            get {
                return ResourceManager.GetString("SaveConfigError", resourceCulture);
            }
        }
        
        public static string ShowLangTexts {
            get {
                return ResourceManager.GetString("ShowLangTexts", resourceCulture);
            }
        }
        
        public static string SignalLenght {
            get {
                return ResourceManager.GetString("SignalLenght", resourceCulture);
            }
        }
        
        public static string SignalStartAddress {
            get {
                return ResourceManager.GetString("SignalStartAddress", resourceCulture);
            }
        }
        
        public static string SlavesSettings {
            get {
                return ResourceManager.GetString("SlavesSettings", resourceCulture);
            }
        }
        
        public static string StateMachineTimeoutsComparerDescription {
            get {
                return ResourceManager.GetString("StateMachineTimeoutsComparerDescription", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon Sunrise {
            get {
                object obj = ResourceManager.GetObject("Sunrise", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string SwitchOffDeviceStack {
            get {
                return ResourceManager.GetString("SwitchOffDeviceStack", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon SymbolTable {
            get {
                object obj = ResourceManager.GetObject("SymbolTable", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string TransferedConfigurationError {
            get {
                return ResourceManager.GetString("TransferedConfigurationError", resourceCulture);
            }
        }
        
        public static string TransferedConfigurationFromTo {
            get {
                return ResourceManager.GetString("TransferedConfigurationFromTo", resourceCulture);
            }
        }
        
        public static string TransferedConnectionsFromTo {
            get {
                return ResourceManager.GetString("TransferedConnectionsFromTo", resourceCulture);
            }
        }
        
        public static string TransferedKrcConnections {
            get {
                return ResourceManager.GetString("TransferedKrcConnections", resourceCulture);
            }
        }
        
        public static string TransferedVariablesFromTo {
            get {
                return ResourceManager.GetString("TransferedVariablesFromTo", resourceCulture);
            }
        }
        
        public static string UnknownNode {
            get {
                return ResourceManager.GetString("UnknownNode", resourceCulture);
            }
        }
        
        public static string UpdateLocalSlaveData {
            get {
                return ResourceManager.GetString("UpdateLocalSlaveData", resourceCulture);
            }
        }
        
        public static string UseLangTexts {
            get {
                return ResourceManager.GetString("UseLangTexts", resourceCulture);
            }
        }
        
        public static string VendorSpecificComparerDescription {
            get {
                return ResourceManager.GetString("VendorSpecificComparerDescription", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon WindowIOmapping {
            get {
                object obj = ResourceManager.GetObject("WindowIOmapping", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
