namespace LanviTix.SafetySignalsCore.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LanviTix.SafetySignalsCore.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string SignalErrorBadSignalNr {
            get {
                return ResourceManager.GetString("SignalErrorBadSignalNr", resourceCulture);
            }
        }

        internal static string SignalErrorBadSignalVal {
            get {
                return ResourceManager.GetString("SignalErrorBadSignalVal", resourceCulture);
            }
        }

        internal static string SignalErrorMessageSpace {
            get {
                return ResourceManager.GetString("SignalErrorMessageSpace", resourceCulture);
            }
        }

        internal static string SignalErrorMessageTool {
            get {
                return ResourceManager.GetString("SignalErrorMessageTool", resourceCulture);
            }
        }

        internal static string SignalErrorNoSafeMon {
            get {
                return ResourceManager.GetString("SignalErrorNoSafeMon", resourceCulture);
            }
        }

        internal static string SignalErrorSignalNChange {
            get {
                return ResourceManager.GetString("SignalErrorSignalNChange", resourceCulture);
            }
        }

        internal static string SignalErrorUnknown {
            get {
                return ResourceManager.GetString("SignalErrorUnknown", resourceCulture);
            }
        }
    }
}
