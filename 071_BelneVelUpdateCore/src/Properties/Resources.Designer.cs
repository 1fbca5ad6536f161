namespace BelneVel.Update.Core.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.Update.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string PackageNotFoundException => ResourceManager.GetString("PackageNotFoundException", Culture);

        internal static string PackageNotRequiredException => ResourceManager.GetString("PackageNotRequiredException", Culture);

        internal static string PackageUploadInProgressExceptionMessage => ResourceManager.GetString("PackageUploadInProgressExceptionMessage", Culture);

        internal static string UpdateEngineNotRunningExceptionMessage => ResourceManager.GetString("UpdateEngineNotRunningExceptionMessage", Culture);

        internal static string UpdateInProgressExceptionMessage => ResourceManager.GetString("UpdateInProgressExceptionMessage", Culture);
    }
}
