namespace LanviTix.CellDiagram.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviTix.CellDiagram.Properties.Resource", typeof(Resource).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string CategoryFilterUnknown {
            get {
                return ResourceManager.GetString("CategoryFilterUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Controller.
        /// </summary>
        internal static string Controller {
            get {
                return ResourceManager.GetString("Controller", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Option package.
        /// </summary>
        internal static string OptionPackage {
            get {
                return ResourceManager.GetString("OptionPackage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove component.
        /// </summary>
        internal static string RemoveNodeCommandCaption {
            get {
                return ResourceManager.GetString("RemoveNodeCommandCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The selected component and everything beneath it will be removed from the cell. Do you want to continue?.
        /// </summary>
        internal static string RemoveNodeCommandWarning {
            get {
                return ResourceManager.GetString("RemoveNodeCommandWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Safety.
        /// </summary>
        internal static string Safety {
            get {
                return ResourceManager.GetString("Safety", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell diagram.
        /// </summary>
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
