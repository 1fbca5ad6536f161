using Syritia.Components;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// An item of the configuration list "Syritia.Fdt.Mediator.NegativeTopologyScanList": a DTM (by ProgId) whose channel
    /// scan must not be started from the frame.
    /// </summary>
    public class FdtNegativeTopologyScanConfiguration : SyritiaComponentConfigurationListItem
    {
        public string ProgId { get; set; }
    }
}
