namespace LanviTix.MadaService.Properties {
    using System;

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
                if (ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviTix.MadaService.Properties.Resources", typeof(Resources).Assembly);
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

        public static string AddEmbeddedMachineDataBehaviorCommand {
            get {
                return ResourceManager.GetString("AddEmbeddedMachineDataBehaviorCommand", resourceCulture);
            }
        }

        public static string AddEmbeddedMachineDataBehaviorCommandToolTip {
            get {
                return ResourceManager.GetString("AddEmbeddedMachineDataBehaviorCommandToolTip", resourceCulture);
            }
        }

        public static string Axes {
            get {
                return ResourceManager.GetString("Axes", resourceCulture);
            }
        }

        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }

        public static string Catalog {
            get {
                return ResourceManager.GetString("Catalog", resourceCulture);
            }
        }

        public static string ConfigDatMachineNotFound {
            get {
                return ResourceManager.GetString("ConfigDatMachineNotFound", resourceCulture);
            }
        }

        public static string DataInfo {
            get {
                return ResourceManager.GetString("DataInfo", resourceCulture);
            }
        }

        public static string Drives {
            get {
                return ResourceManager.GetString("Drives", resourceCulture);
            }
        }

        public static string ExternalKinematicHaveDifferentNumberOfAxes {
            get {
                return ResourceManager.GetString("ExternalKinematicHaveDifferentNumberOfAxes", resourceCulture);
            }
        }

        public static string ExtractGeneratedConfiguration {
            get {
                return ResourceManager.GetString("ExtractGeneratedConfiguration", resourceCulture);
            }
        }

        public static string FailedToLoadMachineData {
            get {
                return ResourceManager.GetString("FailedToLoadMachineData", resourceCulture);
            }
        }

        public static string LoadMachineData {
            get {
                return ResourceManager.GetString("LoadMachineData", resourceCulture);
            }
        }

        public static string MachineDataGenerationRequired {
            get {
                return ResourceManager.GetString("MachineDataGenerationRequired", resourceCulture);
            }
        }

        public static string NameOfExternalKinematicIsDifferent {
            get {
                return ResourceManager.GetString("NameOfExternalKinematicIsDifferent", resourceCulture);
            }
        }

        public static string NoMachinesFoundInCatalog {
            get {
                return ResourceManager.GetString("NoMachinesFoundInCatalog", resourceCulture);
            }
        }

        public static string NotSpecified {
            get {
                return ResourceManager.GetString("NotSpecified", resourceCulture);
            }
        }

        public static string NumberOfExternalAxesIsDifferent {
            get {
                return ResourceManager.GetString("NumberOfExternalAxesIsDifferent", resourceCulture);
            }
        }

        public static string NumberOfExternalKinematicsIsDifferent {
            get {
                return ResourceManager.GetString("NumberOfExternalKinematicsIsDifferent", resourceCulture);
            }
        }

        public static string NumberOfRobotAxesIsDifferent {
            get {
                return ResourceManager.GetString("NumberOfRobotAxesIsDifferent", resourceCulture);
            }
        }

        public static string OkButton {
            get {
                return ResourceManager.GetString("OkButton", resourceCulture);
            }
        }

        public static string Payload {
            get {
                return ResourceManager.GetString("Payload", resourceCulture);
            }
        }

        public static string PreferEmbeddedMachines {
            get {
                return ResourceManager.GetString("PreferEmbeddedMachines", resourceCulture);
            }
        }

        public static string Productname {
            get {
                return ResourceManager.GetString("Productname", resourceCulture);
            }
        }

        public static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }

        public static string RobotTypeIsDifferent {
            get {
                return ResourceManager.GetString("RobotTypeIsDifferent", resourceCulture);
            }
        }

        public static string SceneOnlineDiffFormatText {
            get {
                return ResourceManager.GetString("SceneOnlineDiffFormatText", resourceCulture);
            }
        }

        public static string SelectMachines {
            get {
                return ResourceManager.GetString("SelectMachines", resourceCulture);
            }
        }

        public static string UsingEmbeddedMachineData {
            get {
                return ResourceManager.GetString("UsingEmbeddedMachineData", resourceCulture);
            }
        }

        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        public static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }
    }
}
