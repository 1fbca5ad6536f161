namespace BelneVel.ProjectAnalyzers.Options {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OptionVersionUpdateResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OptionVersionUpdateResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.ProjectAnalyzers.Options.OptionVersionUpdateResources", typeof(OptionVersionUpdateResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string OptionUpdateAvailable {
            get {
                return ResourceManager.GetString("OptionUpdateAvailable", resourceCulture);
            }
        }

        internal static string UpdateOptionVersion {
            get {
                return ResourceManager.GetString("UpdateOptionVersion", resourceCulture);
            }
        }
    }
}
