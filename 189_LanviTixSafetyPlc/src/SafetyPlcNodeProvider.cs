/*
 * Adds a safety PLC child under controller nodes of the cell diagram and raises StructureChanged
 * whenever the PLC provider reports a PLC added or removed. For a controller node it computes the
 * controller's domain object path, asks ISafetyPlcProvider for the PLC under that path and wraps
 * it in a SafetyPclNode. Every other parent gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using BelneVel.Atoms.Device;
using ObjectStorage = Syritia.ObjectStore;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Node provider for <see cref="SafetyPclNode" />. (See <see cref="IStructureProvider"/>)
    /// </summary>
    [Export(typeof(IStructureProvider))]
    public class SafetyPlcNodeProvider : IStructureProvider, IDisposable
    {
        private readonly IDomainObjectManager domainObjectManager;
        private readonly ISafetyPlcProvider plcProvider;

        [ImportingConstructor]
        public SafetyPlcNodeProvider([Import] ISafetyPlcProvider plcProvider, [Import] ISyritiaComponentFramework syritiaFramework)
        {
            this.plcProvider = plcProvider;
            // Resolved once at construction and used to build the controller path in
            // GetChildNodes.
            this.domainObjectManager = ((ObjectStorage.IObjectStore)syritiaFramework.GetService(typeof(ObjectStorage.IObjectStore))).DomainObjectManager;
            this.plcProvider.PlcAdded += this.PlcProvider_PlcAdded;
            this.plcProvider.PlcRemoved += this.PlcProvider_PlcRemoved;
        }

        /// <inheritdoc />
        public event EventHandler StructureChanged;

        /// <inheritdoc />
        public IEnumerable<INode> GetChildNodes(INode parentNode)
        {
            // Only controller nodes whose original object is an IDeviceController can have a PLC
            // child.
            if (parentNode is IControllerNode)
            {
                var controllerDO = parentNode.OriginalObject as IDeviceController;
                if (controllerDO != null)
                {
                    // The path from parent and controller is the key handed to GetPlc.
                    var controllerPath = this.domainObjectManager.GetPath(controllerDO.Parent, controllerDO);
                    var safetyPlc = this.plcProvider.GetPlc(controllerPath);
                    if (safetyPlc != null)
                    {
                        // GetPlc yields one PLC or null, so the result holds one node or none.
                        return new List<INode> { new SafetyPclNode(safetyPlc) };
                    }

                    // An empty list rather than null, so callers can enumerate directly.
                    return new List<INode>();
                }
            }

            return new List<INode>();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Detaching stops StructureChanged from firing after disposal.
            this.plcProvider.PlcAdded -= this.PlcProvider_PlcAdded;
            this.plcProvider.PlcRemoved -= this.PlcProvider_PlcRemoved;
        }

        private void PlcProvider_PlcAdded(object sender, EventArgs e)
        {
            // No detail about which PLC changed is passed on.
            this.StructureChanged?.Invoke(this, EventArgs.Empty);
        }

        private void PlcProvider_PlcRemoved(object sender, EventArgs e)
        {
            this.StructureChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
