namespace LanviTix.FieldBus.Properties {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
       [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviTix.FieldBus.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog Input ähnelt.
        /// </summary>
        public static string AnalogInputIconToolTip {
            get {
                return ResourceManager.GetString("AnalogInputIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog Output ähnelt.
        /// </summary>
        public static string AnalogOutputIconToolTip {
            get {
                return ResourceManager.GetString("AnalogOutputIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Behaviors ähnelt.
        /// </summary>
        public static string BehaviorsIconToolTip {
            get {
                return ResourceManager.GetString("BehaviorsIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sim Bus ähnelt.
        /// </summary>
        public static string BusIconToolTip {
            get {
                return ResourceManager.GetString("BusIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect IO&apos;s ähnelt.
        /// </summary>
        public static string ConnectSignalsCommand {
            get {
                return ResourceManager.GetString("ConnectSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Digital Input ähnelt.
        /// </summary>
        public static string DigitalInputIconToolTip {
            get {
                return ResourceManager.GetString("DigitalInputIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Digital Output ähnelt.
        /// </summary>
        public static string DigitalOutputIconToolTip {
            get {
                return ResourceManager.GetString("DigitalOutputIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconnect IO&apos;s ähnelt.
        /// </summary>
        public static string DisconnectSignalsCommand {
            get {
                return ResourceManager.GetString("DisconnectSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fieldbus ähnelt.
        /// </summary>
        public static string Fieldbus {
            get {
                return ResourceManager.GetString("Fieldbus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fieldbus ähnelt.
        /// </summary>
        public static string FieldbusRootNode {
            get {
                return ResourceManager.GetString("FieldbusRootNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigenschaft &gt;{0}&lt; is empty or not
        ///found ähnelt.
        /// </summary>
        public static string GenericSubItemCommand {
            get {
                return ResourceManager.GetString("GenericSubItemCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Group ähnelt.
        /// </summary>
        public static string GroupIconToolTip {
            get {
                return ResourceManager.GetString("GroupIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Group ähnelt.
        /// </summary>
        public static string GroupSignalsCommand {
            get {
                return ResourceManager.GetString("GroupSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy Fieldbus Configuration from a partial project ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectContextMenuEntry {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectContextMenuEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Io ranges will be copied ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectControllerIoRange {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectControllerIoRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Fieldbus configuration could not be copied from a partial project. ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectErrorMessage {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Io configurations are in conflict ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectIoConflicts {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectIoConflicts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure you want to copy the Fieldbus Configuration from a partial project? ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectMessage {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The Fieldbus configuration was successfully copied from a partial project. ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigFromPartialProjectSuccessMessage {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigFromPartialProjectSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The contents of the partial project are not supported. ähnelt.
        /// </summary>
        public static string ImportFieldbusConfigNotSupportedProjectMessage {
            get {
                return ResourceManager.GetString("ImportFieldbusConfigNotSupportedProjectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provider ähnelt.
        /// </summary>
        public static string IoConnectionPanelFieldProviderName {
            get {
                return ResourceManager.GetString("IoConnectionPanelFieldProviderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Signal ähnelt.
        /// </summary>
        public static string IoConnectionPanelFieldSignal {
            get {
                return ResourceManager.GetString("IoConnectionPanelFieldSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Io äh nlich.
        /// </summary>
        public static string IoIconToolTip {
            get {
                return ResourceManager.GetString("IoIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect äh nlich.
        /// </summary>
        public static string IoMappingViewBtnConnectSignals {
            get {
                return ResourceManager.GetString("IoMappingViewBtnConnectSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Refresh äh nlich.
        /// </summary>
        public static string IoMappingViewBtnRefresh {
            get {
                return ResourceManager.GetString("IoMappingViewBtnRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The content has been changed. Would you like to refresh? äh nlich.
        /// </summary>
        public static string IoMappingViewMsgContentHasBeenChanged {
            get {
                return ResourceManager.GetString("IoMappingViewMsgContentHasBeenChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} / {1} selected äh nlich.
        /// </summary>
        public static string IoTreePanelCountSelectedSignals {
            get {
                return ResourceManager.GetString("IoTreePanelCountSelectedSignals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start bit äh nlich.
        /// </summary>
        public static string IoTreePanelFieldAddress {
            get {
                return ResourceManager.GetString("IoTreePanelFieldAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitlength äh nlich.
        /// </summary>
        public static string IoTreePanelFieldBitLength {
            get {
                return ResourceManager.GetString("IoTreePanelFieldBitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die C äh nlich.
        /// </summary>
        public static string IoTreePanelFieldConnected {
            get {
                return ResourceManager.GetString("IoTreePanelFieldConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connected äh nlich.
        /// </summary>
        public static string IoTreePanelFieldConnectedFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldConnectedFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Signal is connected äh nlich.
        /// </summary>
        public static string IoTreePanelFieldConnectedTooltip {
            get {
                return ResourceManager.GetString("IoTreePanelFieldConnectedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name äh nlich.
        /// </summary>
        public static string IoTreePanelFieldDisplayName {
            get {
                return ResourceManager.GetString("IoTreePanelFieldDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grouped äh nlich.
        /// </summary>
        public static string IoTreePanelFieldGrouped {
            get {
                return ResourceManager.GetString("IoTreePanelFieldGrouped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Input äh nlich.
        /// </summary>
        public static string IoTreePanelFieldInput {
            get {
                return ResourceManager.GetString("IoTreePanelFieldInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IO äh nlich.
        /// </summary>
        public static string IoTreePanelFieldIo {
            get {
                return ResourceManager.GetString("IoTreePanelFieldIo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not Connected äh nlich.
        /// </summary>
        public static string IoTreePanelFieldNotConnectedFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldNotConnectedFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not Safe äh nlich.
        /// </summary>
        public static string IoTreePanelFieldNotSafetyFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldNotSafetyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not Simulated äh nlich.
        /// </summary>
        public static string IoTreePanelFieldNotSimulatedFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldNotSimulatedFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driver äh nlich.
        /// </summary>
        public static string IoTreePanelFieldOriginalName {
            get {
                return ResourceManager.GetString("IoTreePanelFieldOriginalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Output äh nlich.
        /// </summary>
        public static string IoTreePanelFieldOutput {
            get {
                return ResourceManager.GetString("IoTreePanelFieldOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Safe Signal äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSafeSignalTooltip {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSafeSignalTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Safety äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSafety {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSafety", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only Safe äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSafetyFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSafetyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only Simulated äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSimulatedFilter {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSimulatedFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Simulated äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSimulation {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Signal is simulated äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSimulationTooltip {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSimulationTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Splitted äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSplitted {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSplitted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Swap äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSwapArea {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSwapArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Swapped äh nlich.
        /// </summary>
        public static string IoTreePanelFieldSwapped {
            get {
                return ResourceManager.GetString("IoTreePanelFieldSwapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tree äh nlich.
        /// </summary>
        public static string IoTreePanelFieldTree {
            get {
                return ResourceManager.GetString("IoTreePanelFieldTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Type äh nlich.
        /// </summary>
        public static string IoTreePanelFieldType {
            get {
                return ResourceManager.GetString("IoTreePanelFieldType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nodes äh nlich.
        /// </summary>
        public static string IoTreePanelTbControllers {
            get {
                return ResourceManager.GetString("IoTreePanelTbControllers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The content could not be updated.&lt;LineBreak/&gt; ähnelt.
        /// </summary>
        public static string PropertyPanelContentCannotBeEmpty {
            get {
                return ResourceManager.GetString("PropertyPanelContentCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export I/O Signals ähnelt.
        /// </summary>
        public static string Show_IOInterconnectionEditor {
            get {
                return ResourceManager.GetString("Show_IOInterconnectionEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Signal ähnelt.
        /// </summary>
        public static string SimSignalIconToolTip {
            get {
                return ResourceManager.GetString("SimSignalIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Split ähnelt.
        /// </summary>
        public static string SplitIconToolTip {
            get {
                return ResourceManager.GetString("SplitIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Split ähnelt.
        /// </summary>
        public static string SplitSignalsCommand {
            get {
                return ResourceManager.GetString("SplitSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CONN_SYSTEM ähnelt.
        /// </summary>
        public static string SpsIconToolTip {
            get {
                return ResourceManager.GetString("SpsIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Swap ähnelt.
        /// </summary>
        public static string SwapIconToolTip {
            get {
                return ResourceManager.GetString("SwapIconToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Swap ähnelt.
        /// </summary>
        public static string SwapSignalsCommand {
            get {
                return ResourceManager.GetString("SwapSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UnGroup ähnelt.
        /// </summary>
        public static string UnGroupSignalsCommand {
            get {
                return ResourceManager.GetString("UnGroupSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UnSplit ähnelt.
        /// </summary>
        public static string UnSplitSignalsCommand {
            get {
                return ResourceManager.GetString("UnSplitSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UnSwap ähnelt.
        /// </summary>
        public static string UnSwapSignalsCommand {
            get {
                return ResourceManager.GetString("UnSwapSignalsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VAR ähnelt.
        /// </summary>
        public static string VariableIconToolTip {
            get {
                return ResourceManager.GetString("VariableIconToolTip", resourceCulture);
            }
        }
    }
}
