// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>Message formats of the configuration core's codes.</summary>
    public static class EcCoreCodeHelper
    {
        /// <summary>The format text of a code (its name and arguments).</summary>
        public static string GetName(EcCoreCode code)
        {
            return code + " {0} {1} {2} {3}";
        }
    }
}
