namespace LanviTix.StoppingDistance.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviTix.StoppingDistance.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string ActivateCalculationHeading {
            get {
                return ResourceManager.GetString("ActivateCalculationHeading", resourceCulture);
            }
        }
        
        public static string BlendingNotSupported {
            get {
                return ResourceManager.GetString("BlendingNotSupported", resourceCulture);
            }
        }
        
        public static string CheckConfiguiration {
            get {
                return ResourceManager.GetString("CheckConfiguiration", resourceCulture);
            }
        }
        
        public static string CloseBtn {
            get {
                return ResourceManager.GetString("CloseBtn", resourceCulture);
            }
        }
        
        public static string DeviationPathColor {
            get {
                return ResourceManager.GetString("DeviationPathColor", resourceCulture);
            }
        }
        
        public static string DeviationPathHeading {
            get {
                return ResourceManager.GetString("DeviationPathHeading", resourceCulture);
            }
        }
        
        public static string DeviationPathVisible {
            get {
                return ResourceManager.GetString("DeviationPathVisible", resourceCulture);
            }
        }
        
        public static string ExecuteBtn {
            get {
                return ResourceManager.GetString("ExecuteBtn", resourceCulture);
            }
        }
        
        public static string ExecutorFinished {
            get {
                return ResourceManager.GetString("ExecutorFinished", resourceCulture);
            }
        }
        
        public static string ExecutorNotFinished {
            get {
                return ResourceManager.GetString("ExecutorNotFinished", resourceCulture);
            }
        }
        
        public static string HardwareTree_Component2 {
            get {
                return ResourceManager.GetString("HardwareTree_Component2", resourceCulture);
            }
        }
        
        public static string HardwareTree_Delete {
            get {
                return ResourceManager.GetString("HardwareTree_Delete", resourceCulture);
            }
        }
        
        public static string HardwareTree_DeleteResultData {
            get {
                return ResourceManager.GetString("HardwareTree_DeleteResultData", resourceCulture);
            }
        }
        
        public static string HardwareTree_Feature2 {
            get {
                return ResourceManager.GetString("HardwareTree_Feature2", resourceCulture);
            }
        }
        
        public static string HardwareTree_Select {
            get {
                return ResourceManager.GetString("HardwareTree_Select", resourceCulture);
            }
        }
        
        public static string HardwareTree_StopSimulationResults {
            get {
                return ResourceManager.GetString("HardwareTree_StopSimulationResults", resourceCulture);
            }
        }
        
        public static string HardwareTree_Visible {
            get {
                return ResourceManager.GetString("HardwareTree_Visible", resourceCulture);
            }
        }
        
        public static string HowToDescription {
            get {
                return ResourceManager.GetString("HowToDescription", resourceCulture);
            }
        }
        
        public static string HowToHeading {
            get {
                return ResourceManager.GetString("HowToHeading", resourceCulture);
            }
        }
        
        public static string HowToPoint1 {
            get {
                return ResourceManager.GetString("HowToPoint1", resourceCulture);
            }
        }
        
        public static string HowToPoint2 {
            get {
                return ResourceManager.GetString("HowToPoint2", resourceCulture);
            }
        }
        
        public static string HowToPoint3 {
            get {
                return ResourceManager.GetString("HowToPoint3", resourceCulture);
            }
        }
        
        public static string LandaliaStopPanelHeading {
            get {
                return ResourceManager.GetString("LandaliaStopPanelHeading", resourceCulture);
            }
        }
        
        public static string LandaliaStopPanelWarningTitle {
            get {
                return ResourceManager.GetString("LandaliaStopPanelWarningTitle", resourceCulture);
            }
        }
        
        public static string LandaliaStoppingService {
            get {
                return ResourceManager.GetString("LandaliaStoppingService", resourceCulture);
            }
        }
        
        public static string LandaliaStoppingService2 {
            get {
                return ResourceManager.GetString("LandaliaStoppingService2", resourceCulture);
            }
        }
        
        public static string LandaliaStopService {
            get {
                return ResourceManager.GetString("LandaliaStopService", resourceCulture);
            }
        }
        
        public static string NoExecutorAvailabe {
            get {
                return ResourceManager.GetString("NoExecutorAvailabe", resourceCulture);
            }
        }
        
        public static string NoMadaAvailable {
            get {
                return ResourceManager.GetString("NoMadaAvailable", resourceCulture);
            }
        }
        
        public static string NoRobotSelected {
            get {
                return ResourceManager.GetString("NoRobotSelected", resourceCulture);
            }
        }
        
        public static string QuitDuringSimulationText {
            get {
                return ResourceManager.GetString("QuitDuringSimulationText", resourceCulture);
            }
        }
        
        public static string QuitDuringSimulationTitle {
            get {
                return ResourceManager.GetString("QuitDuringSimulationTitle", resourceCulture);
            }
        }
        
        public static string ResetBtn {
            get {
                return ResourceManager.GetString("ResetBtn", resourceCulture);
            }
        }
        
        public static string RunSimulation {
            get {
                return ResourceManager.GetString("RunSimulation", resourceCulture);
            }
        }
        
        public static string SelectSpheres {
            get {
                return ResourceManager.GetString("SelectSpheres", resourceCulture);
            }
        }
        
        public static string SelectTool {
            get {
                return ResourceManager.GetString("SelectTool", resourceCulture);
            }
        }
        
        public static string SilentSimulation {
            get {
                return ResourceManager.GetString("SilentSimulation", resourceCulture);
            }
        }
        
        public static string SimuConfigButtonEndToolTip {
            get {
                return ResourceManager.GetString("SimuConfigButtonEndToolTip", resourceCulture);
            }
        }
        
        public static string SimuConfigButtonStartToolTip {
            get {
                return ResourceManager.GetString("SimuConfigButtonStartToolTip", resourceCulture);
            }
        }
        
        public static string SimuConfigEnd {
            get {
                return ResourceManager.GetString("SimuConfigEnd", resourceCulture);
            }
        }
        
        public static string SimuConfigEndName {
            get {
                return ResourceManager.GetString("SimuConfigEndName", resourceCulture);
            }
        }
        
        public static string SimuConfigHeading {
            get {
                return ResourceManager.GetString("SimuConfigHeading", resourceCulture);
            }
        }
        
        public static string SimuConfigSampling {
            get {
                return ResourceManager.GetString("SimuConfigSampling", resourceCulture);
            }
        }
        
        public static string SimuConfigSamplingMin {
            get {
                return ResourceManager.GetString("SimuConfigSamplingMin", resourceCulture);
            }
        }
        
        public static string SimuConfigStart {
            get {
                return ResourceManager.GetString("SimuConfigStart", resourceCulture);
            }
        }
        
        public static string SimuConfigStartName {
            get {
                return ResourceManager.GetString("SimuConfigStartName", resourceCulture);
            }
        }
        
        public static string SimulationError {
            get {
                return ResourceManager.GetString("SimulationError", resourceCulture);
            }
        }
        
        public static string StartBeforeEnd {
            get {
                return ResourceManager.GetString("StartBeforeEnd", resourceCulture);
            }
        }
        
        public static string StartOrEndNotFound {
            get {
                return ResourceManager.GetString("StartOrEndNotFound", resourceCulture);
            }
        }
        
        public static string StartSimuWithStoredCompNullMsg {
            get {
                return ResourceManager.GetString("StartSimuWithStoredCompNullMsg", resourceCulture);
            }
        }
        
        public static string StatementListNullMsg {
            get {
                return ResourceManager.GetString("StatementListNullMsg", resourceCulture);
            }
        }
        
        public static string StopPanelDisabledControllerAvailable {
            get {
                return ResourceManager.GetString("StopPanelDisabledControllerAvailable", resourceCulture);
            }
        }
        
        public static string StopPanelDisabledLayoutClosing {
            get {
                return ResourceManager.GetString("StopPanelDisabledLayoutClosing", resourceCulture);
            }
        }
        
        public static string StopPanelDisabledSafetyOption {
            get {
                return ResourceManager.GetString("StopPanelDisabledSafetyOption", resourceCulture);
            }
        }
        
        public static string StopPanelDisabledSimulationRunning {
            get {
                return ResourceManager.GetString("StopPanelDisabledSimulationRunning", resourceCulture);
            }
        }
        
        public static string StopPanelDisabledUseRCS {
            get {
                return ResourceManager.GetString("StopPanelDisabledUseRCS", resourceCulture);
            }
        }
        
        public static string StopTypeControlled {
            get {
                return ResourceManager.GetString("StopTypeControlled", resourceCulture);
            }
        }
        
        public static string StopTypeControlledTooltip {
            get {
                return ResourceManager.GetString("StopTypeControlledTooltip", resourceCulture);
            }
        }
        
        public static string StopTypeHeading {
            get {
                return ResourceManager.GetString("StopTypeHeading", resourceCulture);
            }
        }
        
        public static string StopTypeUncontrolled {
            get {
                return ResourceManager.GetString("StopTypeUncontrolled", resourceCulture);
            }
        }
        
        public static string StopTypeUncontrolledTooltip {
            get {
                return ResourceManager.GetString("StopTypeUncontrolledTooltip", resourceCulture);
            }
        }
        
        public static string StoredComponentRemovingMsg {
            get {
                return ResourceManager.GetString("StoredComponentRemovingMsg", resourceCulture);
            }
        }
        
        public static string StoreParamAttachTo {
            get {
                return ResourceManager.GetString("StoreParamAttachTo", resourceCulture);
            }
        }
        
        public static string StoreParamHeading {
            get {
                return ResourceManager.GetString("StoreParamHeading", resourceCulture);
            }
        }
        
        public static string StoreParamStoreResult {
            get {
                return ResourceManager.GetString("StoreParamStoreResult", resourceCulture);
            }
        }
        
        public static string SweptVolGeometry {
            get {
                return ResourceManager.GetString("SweptVolGeometry", resourceCulture);
            }
        }
        
        public static string SweptVolHeading {
            get {
                return ResourceManager.GetString("SweptVolHeading", resourceCulture);
            }
        }
        
        public static string SweptVolMaterial {
            get {
                return ResourceManager.GetString("SweptVolMaterial", resourceCulture);
            }
        }
        
        public static string SweptVolSafetyMaterial {
            get {
                return ResourceManager.GetString("SweptVolSafetyMaterial", resourceCulture);
            }
        }
        
        public static string SweptVolSafetySpheres {
            get {
                return ResourceManager.GetString("SweptVolSafetySpheres", resourceCulture);
            }
        }
        
        public static string SweptVolSafetyVisible {
            get {
                return ResourceManager.GetString("SweptVolSafetyVisible", resourceCulture);
            }
        }
        
        public static string SweptVolTool {
            get {
                return ResourceManager.GetString("SweptVolTool", resourceCulture);
            }
        }
        
        public static string SweptVolVisible {
            get {
                return ResourceManager.GetString("SweptVolVisible", resourceCulture);
            }
        }
        
        public static string ValidationErrorTooltip {
            get {
                return ResourceManager.GetString("ValidationErrorTooltip", resourceCulture);
            }
        }
    }
}
