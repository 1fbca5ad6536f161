namespace BelneVel.ProjectAnalyzers.RoboTeam {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RoboTeamResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RoboTeamResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.ProjectAnalyzers.RoboTeam.RoboTeamResources", typeof(RoboTeamResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string BaseNameTooLong {
            get {
                return ResourceManager.GetString("BaseNameTooLong", resourceCulture);
            }
        }

        internal static string RenameElementTo {
            get {
                return ResourceManager.GetString("RenameElementTo", resourceCulture);
            }
        }

        internal static string ToolNameTooLong {
            get {
                return ResourceManager.GetString("ToolNameTooLong", resourceCulture);
            }
        }
    }
}
