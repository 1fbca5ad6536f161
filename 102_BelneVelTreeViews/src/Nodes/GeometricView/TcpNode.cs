using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <inheritdoc />
    internal class TcpNode : LandaliaTreeBaseNode
    {
        /// <summary> The icon name for the refPin TCP icon. </summary>
        private const string refPinIcon = "RefPinTCP";

        /// <summary>The ToolBaseManagement instance.</summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary> Initializes a new instance of the <see cref="TcpNode"/> class. </summary>
        /// <param name="domainObject">Instance of<see cref="IDomainObject"/> used in this node.</param>
        /// <param name="parentNode">Node that contains this node as child.</param>
        /// <param name="toolBaseManagement">Instance of the ToolBaseManagement to use.</param>
        public TcpNode(IDomainObject domainObject, NodeObject parentNode, IToolBaseManagement toolBaseManagement)
            : base(domainObject, parentNode)
        {
            this.toolBaseManagement = toolBaseManagement;
        }

        /// <inheritdoc />
        public override object Image
        {
            get
            {
                return this.IsRefPin ? ResourceService.GetIcon(TcpNode.refPinIcon) : base.Image;
            }
        }

        /// <inheritdoc />
        public override string ImageName
        {
            get
            {
                return this.IsRefPin ? TcpNode.refPinIcon : base.ImageName;
            }
        }

        /// <inheritdoc />
        public override string DisplayName 
        {
            set
            {
                // Names are limited to 1 to 24 characters by the validation; a rejected name shows
                // a message and leaves the old name unchanged.
                if (KrlStringValidation.ValidateAndShowMessageBox(this.Object.GetType(), value, 1, 24))
                {
                    base.DisplayName = value;
                }
            }
        }

        /// <summary>Gets a value indicating whether the tool is a reference tool.</summary>
        private bool IsRefPin 
        {
            get
            {
                var tcp = this.Object as IGeometricTcp;
                // Only geometric TCPs can be reference pins; other objects use the default icon.
                return tcp != null && tcp.IsRefPin();
            }
        }

        /// <inheritdoc />
        public override bool CanDelete()
        {
            // can't delete Measurement Tools (Meßzeiger modified, Meßzeiger fixed, Meßschalter)
            return !this.toolBaseManagement.IsMeasurementPin(this.Object as IGeometricTcp);
        }
    }
}
