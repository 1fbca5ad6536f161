namespace BelneVel.InspectionFunctionApi.V1_1_0.Resources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.InspectionFunctionApi.V1_1_0.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string named GetInspectionFunctionsSourcesConstructorErrorMessage.
        /// </summary>
        public static string GetInspectionFunctionsSourcesConstructorErrorMessage {
            get {
                return ResourceManager.GetString("GetInspectionFunctionsSourcesConstructorErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named GetInspectionFunctionsSourcesExceptionMessage.
        /// </summary>
        public static string GetInspectionFunctionsSourcesExceptionMessage {
            get {
                return ResourceManager.GetString("GetInspectionFunctionsSourcesExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named GetInspectionFunctionsSourcesExceptionTitle.
        /// </summary>
        public static string GetInspectionFunctionsSourcesExceptionTitle {
            get {
                return ResourceManager.GetString("GetInspectionFunctionsSourcesExceptionTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named InvalidInspectionFunctionParameterValueErrorMessage.
        /// </summary>
        public static string InvalidInspectionFunctionParameterValueErrorMessage {
            get {
                return ResourceManager.GetString("InvalidInspectionFunctionParameterValueErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named NoDataProviderAvailableErrorMessage.
        /// </summary>
        public static string NoDataProviderAvailableErrorMessage {
            get {
                return ResourceManager.GetString("NoDataProviderAvailableErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named NoProjectAvailableErrorMessage.
        /// </summary>
        public static string NoProjectAvailableErrorMessage {
            get {
                return ResourceManager.GetString("NoProjectAvailableErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named UnknowParameterIdentifier.
        /// </summary>
        public static string UnknowParameterIdentifier {
            get {
                return ResourceManager.GetString("UnknowParameterIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named ValidateContextErrorMessage.
        /// </summary>
        public static string ValidateContextErrorMessage {
            get {
                return ResourceManager.GetString("ValidateContextErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string named ValidationServiceNoInspectionFunctionParametersErrorMessage.
        /// </summary>
        public static string ValidationServiceNoInspectionFunctionParametersErrorMessage {
            get {
                return ResourceManager.GetString("ValidationServiceNoInspectionFunctionParametersErrorMessage", resourceCulture);
            }
        }
    }
}
