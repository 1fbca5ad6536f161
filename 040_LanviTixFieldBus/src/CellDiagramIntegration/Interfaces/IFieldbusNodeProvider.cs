/*
 * Structure provider that can unsubscribe from and resubscribe to its Fdt container, and is
 * disposable.
 */
using System;
using LanviTix.CellDiagram.Interfaces;

namespace LanviTix.FieldBus.CellDiagramIntegration.Interfaces
{
    public interface IFieldbusNodeProvider : IStructureProvider, IDisposable
    {
        void UnSubscribeFdtContainer();

        void SubscribeAndCallFdtContainerChanged();
    }
}
