namespace BelneVel.ProjectAnalyzers.FileConsistency {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FileConsistency {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FileConsistency() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.ProjectAnalyzers.FileConsistency.FileConsistency", typeof(FileConsistency).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string DeleteFileSolution {
            get {
                return ResourceManager.GetString("DeleteFileSolution", resourceCulture);
            }
        }

        internal static string DuplicateKrcFile {
            get {
                return ResourceManager.GetString("DuplicateKrcFile", resourceCulture);
            }
        }
    }
}
