using System;
using System.Windows.Forms;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.TreeViews.Nodes.MachineService
{
    /// <summary>
    /// MachineNode for the shared machine tree.
    /// </summary>
    internal class MachineNode : LandaliaTreeBaseNode, ISupportCustomDrag
    {
        private readonly IKinematicMachineReference machineReference;

        public MachineNode(IStructureProvider provider, [NotNull] IKinematicMachineReference machineReference)
            : base(provider)
        {
            AllowDelete = false;

            // A null reference is rejected here so the display name, icon and drag data never have
            // to check for it.
            this.machineReference = machineReference ?? throw new ArgumentNullException(nameof(machineReference));
        }

        /// <summary>
        /// The drag carries the machine reference under a custom format name; a drop target must
        /// ask for exactly "BelneVel.KinematicMachineReference".
        /// </summary>
        public IDataObject GetDragData()
        {
            return new DataObject("BelneVel.KinematicMachineReference", machineReference);
        }

        public override string DisplayName
        {
            get { return machineReference.DisplayName; }
        }

        public override string ImageName
        {
            get { return machineReference.GetIconId(); }
        }

        public override object Image
        {
            get { return machineReference.GetIcon<System.Drawing.Icon>(); }
        }

        public override object Object
        {
            get { return machineReference; }
        }
    }
}
