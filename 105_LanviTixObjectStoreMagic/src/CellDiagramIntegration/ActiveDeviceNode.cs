/*
 * Wraps an active device, optionally paired with its simulation component, as a diagram node whose
 * name, icons and identity come from that pair. When a component is given, the constructor
 * subscribes one handler to the device and to the component's Name and Category properties, and
 * Dispose removes those same subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces.Nodes;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;
using BelneVel.AtomsServices.ExtensionMethods;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    public partial class ActiveDeviceNode : NodeBase, IActiveDeviceNode
    {
        public ActiveDeviceNode(IActiveDevice activeDevice, ISimComponent simComponent)
        {
            ActiveDevice = activeDevice;
            VisualObject = simComponent;
            // Without a component, no change notifications are wired up, and the node falls back
            // to the device for its name and icons.
            if (simComponent == null)
                return;

            ActiveDevice.PropertyChanged += ActiveDeviceOnPropertyChanged;
            simComponent.GetProperty("Name").PropertyChanged += ActiveDeviceOnPropertyChanged;
            simComponent.GetProperty("Category").PropertyChanged += ActiveDeviceOnPropertyChanged;
        }

        public IActiveDevice ActiveDevice { get; }

        /// <summary>
        /// Prefers the component's catalogue icon and falls back to the device's icon converted to
        /// a bitmap; the result is null when neither is available.
        /// </summary>
        public override Bitmap IconBitmap => (VisualObject as ISimComponent)?.ComponentMetadata.IconBitmap ?? ActiveDevice?.GetIcon()?.ToBitmap();

        public override Bitmap PreviewBitmap => (VisualObject as ISimComponent)?.ComponentMetadata.PreviewBitmap ?? ActiveDevice?.GetIcon()?.ToBitmap();

        /// <summary>
        /// A missing or invalid visual object makes the device's display name the label.
        /// </summary>
        public override string Name => VisualObject == null || !VisualObject.IsValid ? ActiveDevice.DisplayName : VisualObject.Name;
                
        public override uint Order => 3000;

        public override object OriginalObject => ActiveDevice;

        /// <summary>
        /// A new one-element list is built on each read.
        /// </summary>
        public override System.Collections.Generic.IList<ITag> Tags => new System.Collections.Generic.List<ITag> { Tag.PredefinedControllerTag };

        /// <summary>
        /// Identity rests on the wrapped device alone, matching GetHashCode, so two nodes over the
        /// same device compare equal even if their components differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ActiveDeviceNode ac)
            {
                return (ac.OriginalObject as IActiveDevice)?.Equals(ActiveDevice) ?? false;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return OriginalObject.GetHashCode();
        }

        protected override void Dispose(bool disposing)
        {
            ActiveDevice.PropertyChanged -= ActiveDeviceOnPropertyChanged;
            if (VisualObject is ISimComponent simComponent)
            {
                simComponent.GetProperty("Name").PropertyChanged -= ActiveDeviceOnPropertyChanged;
                simComponent.GetProperty("Category").PropertyChanged -= ActiveDeviceOnPropertyChanged;
            }
            base.Dispose(disposing);
        }

    }
}
