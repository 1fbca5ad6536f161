namespace BelneVel.VisualConfig.Mediator.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.VisualConfig.Mediator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CaptionPrinterError {
            get { return ResourceManager.GetString("CaptionPrinterError", resourceCulture); }
        }

        internal static string CaptionRemoveConnectionsForSignal {
            get { return ResourceManager.GetString("CaptionRemoveConnectionsForSignal", resourceCulture); }
        }

        internal static string CaptionSearchSignal {
            get { return ResourceManager.GetString("CaptionSearchSignal", resourceCulture); }
        }

        internal static string CaptionUngroup {
            get { return ResourceManager.GetString("CaptionUngroup", resourceCulture); }
        }

        internal static string CaptionUnsplit {
            get { return ResourceManager.GetString("CaptionUnsplit", resourceCulture); }
        }

        internal static string ConfirmRemoveConnectionsForSignal {
            get { return ResourceManager.GetString("ConfirmRemoveConnectionsForSignal", resourceCulture); }
        }

        internal static string ConfirmSignalWrongSide {
            get { return ResourceManager.GetString("ConfirmSignalWrongSide", resourceCulture); }
        }

        internal static string ConfirmUngroup {
            get { return ResourceManager.GetString("ConfirmUngroup", resourceCulture); }
        }

        internal static string ConfirmUnsplit {
            get { return ResourceManager.GetString("ConfirmUnsplit", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ConnectedInOut {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ConnectedInOut", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ConnectedInput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ConnectedInput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ConnectedInputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ConnectedInputFdt", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ConnectedOutput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ConnectedOutput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ConnectedOutputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ConnectedOutputFdt", resourceCulture); }
        }

        internal static string Datatype {
            get { return ResourceManager.GetString("Datatype", resourceCulture); }
        }

        internal static string FdtLockDelete {
            get { return ResourceManager.GetString("FdtLockDelete", resourceCulture); }
        }

        internal static string FilterAll {
            get { return ResourceManager.GetString("FilterAll", resourceCulture); }
        }

        internal static global::System.Drawing.Icon FilterVariable {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("FilterVariable", resourceCulture); }
        }

        internal static global::System.Drawing.Icon FilterVariableSet {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("FilterVariableSet", resourceCulture); }
        }

        internal static string IO {
            get { return ResourceManager.GetString("IO", resourceCulture); }
        }

        internal static string MPProjectFiles {
            get { return ResourceManager.GetString("MPProjectFiles", resourceCulture); }
        }

        internal static global::System.Drawing.Icon MultipleConnectedInOut {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("MultipleConnectedInOut", resourceCulture); }
        }

        internal static global::System.Drawing.Icon MultipleConnectedInput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("MultipleConnectedInput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon MultipleConnectedInputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("MultipleConnectedInputFdt", resourceCulture); }
        }

        internal static global::System.Drawing.Icon MultipleConnectedOutput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("MultipleConnectedOutput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon MultipleConnectedOutputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("MultipleConnectedOutputFdt", resourceCulture); }
        }

        internal static string Name {
            get { return ResourceManager.GetString("Name", resourceCulture); }
        }

        internal static string NewProjectCaption {
            get { return ResourceManager.GetString("NewProjectCaption", resourceCulture); }
        }

        internal static string NoPrinterInstalled {
            get { return ResourceManager.GetString("NoPrinterInstalled", resourceCulture); }
        }

        internal static string OpenVisualConfigProject {
            get { return ResourceManager.GetString("OpenVisualConfigProject", resourceCulture); }
        }

        internal static string PageNo {
            get { return ResourceManager.GetString("PageNo", resourceCulture); }
        }

        internal static string PrintTitle {
            get { return ResourceManager.GetString("PrintTitle", resourceCulture); }
        }

        internal static string Save {
            get { return ResourceManager.GetString("Save", resourceCulture); }
        }

        internal static string SaveVisualConfigProject {
            get { return ResourceManager.GetString("SaveVisualConfigProject", resourceCulture); }
        }

        internal static string SelectMPProject {
            get { return ResourceManager.GetString("SelectMPProject", resourceCulture); }
        }

        internal static string SelectedBitsInformation {
            get { return ResourceManager.GetString("SelectedBitsInformation", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ToolbarCollapse {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ToolbarCollapse", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ToolbarExpand {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ToolbarExpand", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ToolbarSearchSignal {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ToolbarSearchSignal", resourceCulture); }
        }

        internal static global::System.Drawing.Icon ToolbarSearchSignalEnd {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ToolbarSearchSignalEnd", resourceCulture); }
        }

        internal static global::System.Drawing.Icon UnconnectedInOut {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("UnconnectedInOut", resourceCulture); }
        }

        internal static global::System.Drawing.Icon UnconnectedInput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("UnconnectedInput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon UnconnectedInputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("UnconnectedInputFdt", resourceCulture); }
        }

        internal static global::System.Drawing.Icon UnconnectedOutput {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("UnconnectedOutput", resourceCulture); }
        }

        internal static global::System.Drawing.Icon UnconnectedOutputFdt {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("UnconnectedOutputFdt", resourceCulture); }
        }

        internal static string UnsavedProject {
            get { return ResourceManager.GetString("UnsavedProject", resourceCulture); }
        }

        internal static string VisualConfigProjectFiles {
            get { return ResourceManager.GetString("VisualConfigProjectFiles", resourceCulture); }
        }
    }
}
