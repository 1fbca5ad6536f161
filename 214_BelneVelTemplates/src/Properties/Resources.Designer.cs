namespace BelneVel.Templates.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.Templates.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string DirectoryDoesNotExist {
            get {
                return ResourceManager.GetString("DirectoryDoesNotExist", resourceCulture);
            }
        }

        internal static string FileExistsAlready {
            get {
                return ResourceManager.GetString("FileExistsAlready", resourceCulture);
            }
        }

        internal static string ModuleNameInvalid {
            get {
                return ResourceManager.GetString("ModuleNameInvalid", resourceCulture);
            }
        }

        internal static string ModulNameExistsAlready {
            get {
                return ResourceManager.GetString("ModulNameExistsAlready", resourceCulture);
            }
        }
    }
}
