using LanviTix.ApplicationCore.Contracts;
using System;
using System.ComponentModel.Composition;
using System.Configuration;

namespace LanviTix.ApplicationCore
{
    /// <summary>
    /// When the LANDALIA.Sim platform is used, the native LANDALIA.Sim-types
    /// have to be exported, not the LANDALIA.OLP-types when declared 
    /// using this attribute.
    /// </summary>
    [MetadataAttribute]
    public class ConditionalExportAttribute : ExportAttribute
    {
        /// <summary>
        /// Indicates whether the environment is LANDALIA.Sim.
        /// </summary>
        public static bool IsLanviTixEnvironment
        {
            get
            {
                // The product name is read once per process and cached; a failure to read it
                // leaves the value false rather than retrying.
                if (!initialized.HasValue)
                {
                    Initialize();
                }

                return isLanviTixEnvironment;
            }
        }

        /// <summary>
        /// Outside the LANDALIA.Sim environment, or for any other environment value, the part is
        /// exported under INoExport so importers of contractType never see it.
        /// </summary>
        public ConditionalExportAttribute(ExportEnvironment environment, Type contractType)
            : base(environment == ExportEnvironment.Sim && IsLanviTixEnvironment ? contractType : typeof(INoExport))
        {
        }

        private static bool? initialized;
        private static bool isLanviTixEnvironment;

        private static void Initialize()
        {
            // Marked initialized before reading settings so an exception still counts as
            // initialized and the default false stands.
            initialized = true;
            isLanviTixEnvironment = false;

            try
            {
                string productName = ConfigurationManager.AppSettings["ProductName"];

                if (!string.IsNullOrWhiteSpace(productName))
                {
                    // Any product name beginning with "LANDALIA", in any letter case, counts as
                    // the Sim environment; a missing or blank name does not.
                    isLanviTixEnvironment = productName.StartsWith("LANDALIA", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch
            {
            }
        }
    }
}
