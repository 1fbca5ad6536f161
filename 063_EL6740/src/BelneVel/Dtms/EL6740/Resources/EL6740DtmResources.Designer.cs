namespace BelneVel.Dtms.EL6740.Resources
{
    /// <summary>
    /// The DTM's texts (tab, field and group names its settings and difference views show), by key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EL6740DtmResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal EL6740DtmResources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.Dtms.EL6740.Resources.EL6740DtmResources", typeof(EL6740DtmResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to EL6740 settings.
        /// </summary>
        internal static string EL6740_settings
        {
            get
            {
                return ResourceManager.GetString("EL6740_settings", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Input.
        /// </summary>
        internal static string EL6740_settings_input
        {
            get
            {
                return ResourceManager.GetString("EL6740_settings_input", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Output.
        /// </summary>
        internal static string EL6740_settings_output
        {
            get
            {
                return ResourceManager.GetString("EL6740_settings_output", resourceCulture);
            }
        }
    }
}
