namespace BelneVel.Technology.Properties {
    using System.Diagnostics;
    using System;
    using System.Reflection;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.Technology.Properties.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string ChangeInlineForm {
            get {
                return ResourceManager.GetString("ChangeInlineForm", resourceCulture);
            }
        }
        internal static string ErrorProcessingIlfSoftKeyCommand {
            get {
                return ResourceManager.GetString("ErrorProcessingIlfSoftKeyCommand", resourceCulture);
            }
        }
        internal static string ExpertInlineForm {
            get {
                return ResourceManager.GetString("ExpertInlineForm", resourceCulture);
            }
        }
        internal static string InlineFormCodeCompletionDescription {
            get {
                return ResourceManager.GetString("InlineFormCodeCompletionDescription", resourceCulture);
            }
        }
        internal static global::System.Drawing.Icon InlineFormEdit {
            get {
                object obj = ResourceManager.GetObject("InlineFormEdit", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        internal static string MissingGlobalPointsDat {
            get {
                return ResourceManager.GetString("MissingGlobalPointsDat", resourceCulture);
            }
        }
        internal static global::System.Drawing.Icon SymbolInfo {
            get {
                object obj = ResourceManager.GetObject("SymbolInfo", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        internal static string UserTextsNotSupported {
            get {
                return ResourceManager.GetString("UserTextsNotSupported", resourceCulture);
            }
        }
        internal static string UserTextsNotSupportedMessage {
            get {
                return ResourceManager.GetString("UserTextsNotSupportedMessage", resourceCulture);
            }
        }
    }
}
