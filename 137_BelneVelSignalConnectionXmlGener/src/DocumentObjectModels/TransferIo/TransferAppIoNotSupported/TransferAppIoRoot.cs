/*
 * Used where the transfer application file is not generated. FileContent is always null, and
 * Initialize only logs a warning when a connection has FDT signal adapters on both ends, the kind
 * of connection the TransferAppIo1 variant turns into mappings.
 */
using System.Linq;

using Syritia.Components;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo.TransferAppIoNotSupported
{
    public class TransferAppIoRoot : IBinConfigurationDom
    {
        public byte[] FileContent => null;

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context.Connections.Any(c =>
                ConnectionHelper.GetSignalProviderSystemName(c.Application) ==
                "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
                &&
                ConnectionHelper.GetSignalProviderSystemName(c.Fieldbus) ==
                "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
            ))
            {
                context.Log("XmlGeneration.InvalidVersionForTransferIoApp", MessageSeverity.Warning);
            }
        }
    }
}
