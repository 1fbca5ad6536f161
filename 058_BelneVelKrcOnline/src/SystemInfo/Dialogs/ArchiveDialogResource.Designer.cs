namespace BelneVel.KrcOnline.SystemInfo.Dialogs {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ArchiveDialogResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ArchiveDialogResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.KrcOnline.SystemInfo.Dialogs.ArchiveDialogResource", typeof(ArchiveDialogResource).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Close.
        /// </summary>
        internal static string BtnClose {
            get {
                return ResourceManager.GetString("BtnClose", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Default.
        /// </summary>
        internal static string BtnDefault {
            get {
                return ResourceManager.GetString("BtnDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        internal static string ConfigLabel {
            get {
                return ResourceManager.GetString("ConfigLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller: .
        /// </summary>
        internal static string ConrollerName {
            get {
                return ResourceManager.GetString("ConrollerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archive Controller(s).
        /// </summary>
        internal static string ControllersLabel {
            get {
                return ResourceManager.GetString("ControllersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Archive.
        /// </summary>
        internal static string DialogTitel {
            get {
                return ResourceManager.GetString("DialogTitel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic: .
        /// </summary>
        internal static string KinematicName {
            get {
                return ResourceManager.GetString("KinematicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to Path:.
        /// </summary>
        internal static string PathLabel {
            get {
                return ResourceManager.GetString("PathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Logfile.
        /// </summary>
        internal static string WithLog {
            get {
                return ResourceManager.GetString("WithLog", resourceCulture);
            }
        }
    }
}
