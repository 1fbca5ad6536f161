namespace BelneVel.Dtms.Varan.Resources
{
    /// <summary>
    /// The DTM's texts (tab, field and group names its settings and difference views show), by key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class VaranDtmResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal VaranDtmResources()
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
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.Dtms.Varan.Resources.VaranDtmResources", typeof(VaranDtmResources).Assembly);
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
        /// Looks up a localized string similar to VARAN settings.
        /// </summary>
        internal static string Varan_settings
        {
            get
            {
                return ResourceManager.GetString("Varan_settings", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Inputs.
        /// </summary>
        internal static string Varan_settings_inputs
        {
            get
            {
                return ResourceManager.GetString("Varan_settings_inputs", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Outputs.
        /// </summary>
        internal static string Varan_settings_outputs
        {
            get
            {
                return ResourceManager.GetString("Varan_settings_outputs", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Size.
        /// </summary>
        internal static string Varan_settings_size
        {
            get
            {
                return ResourceManager.GetString("Varan_settings_size", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Size of the input data in bytes.
        /// </summary>
        internal static string Varan_settings_inputs_size_tooltip
        {
            get
            {
                return ResourceManager.GetString("Varan_settings_inputs_size_tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Size of the output data in bytes.
        /// </summary>
        internal static string Varan_settings_outputs_size_tooltip
        {
            get
            {
                return ResourceManager.GetString("Varan_settings_outputs_size_tooltip", resourceCulture);
            }
        }
    }
}
