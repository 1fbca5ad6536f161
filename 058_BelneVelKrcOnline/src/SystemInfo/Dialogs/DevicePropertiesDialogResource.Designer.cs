namespace BelneVel.KrcOnline.SystemInfo.Dialogs {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DevicePropertiesDialogResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DevicePropertiesDialogResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.KrcOnline.SystemInfo.Dialogs.DevicePropertiesDialogResource", typeof(DevicePropertiesDialogResource).Assembly);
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
        ///   Looks up a localized string similar to &amp;Cancel.
        /// </summary>
        internal static string BtnCancel {
            get {
                return ResourceManager.GetString("BtnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Ok.
        /// </summary>
        internal static string BtnOk {
            get {
                return ResourceManager.GetString("BtnOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller Name.
        /// </summary>
        internal static string ConrollerName {
            get {
                return ResourceManager.GetString("ConrollerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Name.
        /// </summary>
        internal static string ConrollerNameText {
            get {
                return ResourceManager.GetString("ConrollerNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller Properties.
        /// </summary>
        internal static string ConrollerProperties {
            get {
                return ResourceManager.GetString("ConrollerProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Properties.
        /// </summary>
        internal static string DialogTitel {
            get {
                return ResourceManager.GetString("DialogTitel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} contains invalid characters.
        /// </summary>
        internal static string Error_InvalidCharacters {
            get {
                return ResourceManager.GetString("Error_InvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is too long (max. {1} characters).
        /// </summary>
        internal static string Error_TextTooLong {
            get {
                return ResourceManager.GetString("Error_TextTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic properties.
        /// </summary>
        internal static string KinemaicProperties {
            get {
                return ResourceManager.GetString("KinemaicProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string KinematicDescription {
            get {
                return ResourceManager.GetString("KinematicDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic Description.
        /// </summary>
        internal static string KinematicDescriptionText {
            get {
                return ResourceManager.GetString("KinematicDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string KinematicName {
            get {
                return ResourceManager.GetString("KinematicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic Name.
        /// </summary>
        internal static string KinematicNameText {
            get {
                return ResourceManager.GetString("KinematicNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RDC Properties.
        /// </summary>
        internal static string RdcProperties {
            get {
                return ResourceManager.GetString("RdcProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to restore the network connection data on the KRC (RDC) with the data entered? .
        /// </summary>
        internal static string RestoreRdc {
            get {
                return ResourceManager.GetString("RestoreRdc", resourceCulture);
            }
        }
    }
}
