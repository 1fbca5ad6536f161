namespace UXAddOn.ProcessLayer.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("UXAddOn.ProcessLayer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AddOnDisabled {
            get {
                return ResourceManager.GetString("AddOnDisabled", resourceCulture);
            }
        }

        internal static string AddOnEnabled {
            get {
                return ResourceManager.GetString("AddOnEnabled", resourceCulture);
            }
        }

        internal static string AddOnInfo {
            get {
                return ResourceManager.GetString("AddOnInfo", resourceCulture);
            }
        }
        public static string ProcessLayerAddOnName {
            get {
                return ResourceManager.GetString("ProcessLayerAddOnName", resourceCulture);
            }
        }
    }
}
