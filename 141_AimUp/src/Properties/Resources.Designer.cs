namespace UX.LanviTix.ProcessLayer.AxisOptimisation.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The base of the statements must not be null.
        /// </summary>
        internal static string BaseMustNotBeNullbase {
            get {
                return ResourceManager.GetString("BaseMustNotBeNullbase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid positioner configuration: only 0 and 1 are allowed.
        /// </summary>
        internal static string InvalidPositionerConfig {
            get {
                return ResourceManager.GetString("InvalidPositionerConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to KP3 positioners are not supported by the axis optimisation.
        /// </summary>
        internal static string KP3Support {
            get {
                return ResourceManager.GetString("KP3Support", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to KP5 positioners are not supported by the axis optimisation.
        /// </summary>
        internal static string KP5Support {
            get {
                return ResourceManager.GetString("KP5Support", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make sure all statements are using the same base.
        /// </summary>
        internal static string MakeSureAllStatementsAreUsingTheSameBase {
            get {
                return ResourceManager.GetString("MakeSureAllStatementsAreUsingTheSameBase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make sure all statements are using the same tool.
        /// </summary>
        internal static string MakeSureAllStatementsAreUsingTheSameTool {
            get {
                return ResourceManager.GetString("MakeSureAllStatementsAreUsingTheSameTool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No external joints are connected.
        /// </summary>
        internal static string NoExternalJointsConnected {
            get {
                return ResourceManager.GetString("NoExternalJointsConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No position statements found.
        /// </summary>
        internal static string NoPositionStatementsFound {
            get {
                return ResourceManager.GetString("NoPositionStatementsFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No statement given.
        /// </summary>
        internal static string NoStatementGiven {
            get {
                return ResourceManager.GetString("NoStatementGiven", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The positioner axis is not horizontal.
        /// </summary>
        internal static string NotHorizontalAxis {
            get {
                return ResourceManager.GetString("NotHorizontalAxis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The positioner axes are not perpendicular.
        /// </summary>
        internal static string PependicularAxis {
            get {
                return ResourceManager.GetString("PependicularAxis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Too many external joints are connected: at most two are supported.
        /// </summary>
        internal static string TooManyExternalJointsConnected {
            get {
                return ResourceManager.GetString("TooManyExternalJointsConnected", resourceCulture);
            }
        }
    }
}
