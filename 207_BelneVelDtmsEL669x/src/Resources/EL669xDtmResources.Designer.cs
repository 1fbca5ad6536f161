namespace BelneVel.Dtms.EL669x.Resources
{
    /// <summary>
    /// The DTM's texts (tab, field and group names its settings and difference views show), by key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EL669xDtmResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal EL669xDtmResources()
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
                    resourceMan = new global::System.Resources.ResourceManager("BelneVel.Dtms.EL669x.Resources.EL669xDtmResources", typeof(EL669xDtmResources).Assembly);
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
        /// Looks up a localized string similar to EL669x settings.
        /// </summary>
        internal static string EL669x_settings
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Inputs.
        /// </summary>
        internal static string EL669x_settings_inputs
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings_inputs", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Outputs.
        /// </summary>
        internal static string EL669x_settings_outputs
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings_outputs", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Data type.
        /// </summary>
        internal static string EL669x_settings_datatype
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings_datatype", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Count.
        /// </summary>
        internal static string EL669x_settings_count
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings_count", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The data type cannot be changed: a signal linked to this device has the same direction and another data type. Remove the link first..
        /// </summary>
        internal static string EL669x_settings_error_message_for_change_data_type
        {
            get
            {
                return ResourceManager.GetString("EL669x_settings_error_message_for_change_data_type", resourceCulture);
            }
        }
    }
}
