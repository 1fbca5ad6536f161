namespace BelneVel.ProjectAnalyzers {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommonResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CommonResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.ProjectAnalyzers.CommonResources", typeof(CommonResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string AddDtm {
            get {
                return ResourceManager.GetString("AddDtm", resourceCulture);
            }
        }

        internal static string DeleteAllDtms {
            get {
                return ResourceManager.GetString("DeleteAllDtms", resourceCulture);
            }
        }

        internal static string DeleteDtm {
            get {
                return ResourceManager.GetString("DeleteDtm", resourceCulture);
            }
        }

        internal static string OpenDtmCatalogManagement {
            get {
                return ResourceManager.GetString("OpenDtmCatalogManagement", resourceCulture);
            }
        }

        internal static string OpenDtmSettings {
            get {
                return ResourceManager.GetString("OpenDtmSettings", resourceCulture);
            }
        }
    }
}
