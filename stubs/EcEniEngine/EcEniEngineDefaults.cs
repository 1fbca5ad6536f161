// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>Engine wide options of the ENI engine.</summary>
    public static class EcEniEngineDefaults
    {
        /// <summary>Indent written XML files.</summary>
        public static bool IndentXmlFiles { get; set; } = true;

        /// <summary>Allow slaves described by XML instead of ESI.</summary>
        public static bool EnableXmlSlaveSupport { get; set; }

        /// <summary>Rename variables of the same name automatically.</summary>
        public static bool EnableAutoRenamingDuplicateVariables { get; set; }

        /// <summary>Allow gateway masters.</summary>
        public static bool EnableGatewayMasters { get; set; }

        /// <summary>Apply the known-slave patches.</summary>
        public static bool EnableBeckhoffSlavesPatch { get; set; }

        /// <summary>Write device identifiers unsigned.</summary>
        public static bool ProcessDeviceIdentifierAsUnsignedInEni { get; set; }

        /// <summary>The engine assembly's version.</summary>
        public static string AssemblyVersionString => typeof(EcEniEngineDefaults).Assembly.GetName().Version.ToString();

        /// <summary>The version of the running program.</summary>
        public static string ExecutableVersionString =>
            (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(EcEniEngineDefaults).Assembly).GetName().Version.ToString();
    }

    /// <summary>Default settings of the engine.</summary>
    public static class EcDefaultSettings
    {
        /// <summary>The product name the engine reports.</summary>
        public static string ProductName => "EtherCAT configuration engine";
    }

    /// <summary>Message formats of the ENI engine's codes.</summary>
    public static class EcEniEngineCodeHelper
    {
        /// <summary>The format text of a code (its name and arguments).</summary>
        public static string GetName(EcEniEngineCode code)
        {
            return code + " {0} {1} {2} {3}";
        }
    }
}
