/*
 * Holds string identifiers for the configurator and diagram commands.
 */
namespace LanviTix.Trace.Integration
{
    internal static class Constants
    {
        public static readonly string ConfiguratorCommandId = "ConfiguratorCommandId";
        public static readonly string DiagramCommandId = "DiagramCommandId";
    }
}
