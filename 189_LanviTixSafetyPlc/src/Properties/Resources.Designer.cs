namespace LanviTix.SafetyPlc.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("LanviTix.SafetyPlc.Properties.Resources", typeof(Resources).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to Expected arguments: space number (1 to 16), input value (0 or 1) and robot name.
        /// </summary>
        internal static string ErrorArgumentsSpaceInput {
            get {
                return ResourceManager.GetString("ErrorArgumentsSpaceInput", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expected arguments: tool number (0 to 16) and robot name.
        /// </summary>
        internal static string ErrorArgumentsToolNumber {
            get {
                return ResourceManager.GetString("ErrorArgumentsToolNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot find the component.
        /// </summary>
        internal static string ErrorCantFindComponent {
            get {
                return ResourceManager.GetString("ErrorCantFindComponent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The robot has no motion controller.
        /// </summary>
        internal static string ErrorNoMotionController {
            get {
                return ResourceManager.GetString("ErrorNoMotionController", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The space input value must be 0 or 1.
        /// </summary>
        internal static string ErrorSpaceInput {
            get {
                return ResourceManager.GetString("ErrorSpaceInput", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The space number must be between 1 and 16.
        /// </summary>
        internal static string ErrorSpaceNumber {
            get {
                return ResourceManager.GetString("ErrorSpaceNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tool number must be between 0 and 16.
        /// </summary>
        internal static string ErrorToolNumber {
            get {
                return ResourceManager.GetString("ErrorToolNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown error: the safety signal could not be set.
        /// </summary>
        internal static string ErrorUnknown {
            get {
                return ResourceManager.GetString("ErrorUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Safety PLC.
        /// </summary>
        internal static string SafetyPlc {
            get {
                return ResourceManager.GetString("SafetyPlc", resourceCulture);
            }
        }
    }
}
