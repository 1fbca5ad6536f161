/*
 * Provides the hardware tree. It shows overlay icons for the active device controller and PLC
 * devices. For device-info or kinematic-machine-reference drag data, copy, link and move are left
 * to the target node; other formats go to the base provider. KnownDataFormatIsPresent is shared
 * with GeometricViewProvider, which uses it in its copy check.
 */
using System.Windows.Forms;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.HardwareView;
using BelneVel.TreeViews.ToolMediator;

namespace BelneVel.TreeViews.StructureProviders
{
    /// <summary>
    /// Defines the <see cref="HardwareViewProvider"/>.
    /// </summary>
    public class HardwareViewProvider : LandaliaTreeBaseViewProvider
    {
        /// <summary>
        /// Cached by DragAndDropCompareCommandInfo once the command manager returns a command.
        /// </summary>
        private CommandInfo dragAndDropCompareCommandInfo; 

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareViewProvider"/> class.
        /// </summary>
        public HardwareViewProvider()
        {
            // Keys used again by GetOverlayImageIndex when looking up the index.
            this.OverlayImageList.Images.Add("ActiveDeviceControllerOverlayIcon", Resources.ActiveDeviceControllerOverlayIcon);
            this.OverlayImageList.Images.Add("PLCDeviceOverlayIcon", Resources.PLCDeviceOverlayIcon);
        }

        /// <summary>
        /// Returns null when there is no command manager or no
        /// "DiffComponent.CompareKinematicMachine" command. In that case the lookup is tried again
        /// on the next access.
        /// </summary>
        internal CommandInfo DragAndDropCompareCommandInfo
        {
            get
            {
                if (this.dragAndDropCompareCommandInfo == null)
                {
                    var commandManager = this.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;

                    if (commandManager == null)
                    {
                        return null;
                    }

                    this.dragAndDropCompareCommandInfo = commandManager.GetCommandInfo("DiffComponent.CompareKinematicMachine");

                    if (this.dragAndDropCompareCommandInfo == null)
                    {
                        return null;
                    }
                }

                return this.dragAndDropCompareCommandInfo;
            }
        }

        /// <exclude />
        public override bool CanCopy(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (!KnownDataFormatIsPresent(dataObject))
            {
                return base.CanCopy(dataObject, target, mode);
            }

            // For the known formats the node decides, using its CanAdd overload that takes only
            // the data object.
            return target.CanAdd(dataObject);
        }

        /// <exclude />
        public override bool CanLink(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (!KnownDataFormatIsPresent(dataObject))
            {
                return base.CanLink(dataObject, target, mode);
            }
            
            return target.CanLink(dataObject);
        }

        internal static bool KnownDataFormatIsPresent(IDataObject dataObject)
        {
            // Checks only which formats are present; it does not check the objects' contents.
            return dataObject.GetDataPresent(DeviceInfoDescriptorName) ||
                   dataObject.GetDataPresent(KinematicMachineReferenceDescriptiorName);
        }

        /// <exclude />
        public override bool CanMove(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (!KnownDataFormatIsPresent(dataObject))
            {
                return base.CanMove(dataObject, target, mode);
            }

            return target.CanMove(dataObject);
        }

        /// <exclude />
        public override bool Copy(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            // For known formats the node's Add runs and true is returned without a further check.
            // Other formats go to the base Copy.
            if (KnownDataFormatIsPresent(dataObject))
            {
                target.Add(dataObject);
                return true;
            }

            return base.Copy(dataObject, target, mode);
        }

        /// <exclude />
        public override int GetOverlayImageIndex(NodeObject nodeObj)
        {
            // A controller node gets the active-controller overlay only when its object equals the
            // mediator's current active controller.
            if (nodeObj is DeviceControllerNode && object.Equals(nodeObj.Object, ToolMediatorComponent.ActiveDeviceController))
            {
                return this.OverlayImageList.Images.IndexOfKey("ActiveDeviceControllerOverlayIcon");
            }

            // A PLC device is checked after the active-controller case, so a node matching both
            // gets the controller overlay.
            if (nodeObj != null && nodeObj.Object is IActiveDevice && ((IActiveDevice)nodeObj.Object).IsPLCDevice())
            {
                return this.OverlayImageList.Images.IndexOfKey("PLCDeviceOverlayIcon");
            }

            return base.GetOverlayImageIndex(nodeObj);
        }

        internal override LandaliaTreeBaseRootNode CreateRootNode(Syritia.ObjectStore.Model.IProject project)
        {
            return new HardwareRootNode(this, project);
        }
    }
}
