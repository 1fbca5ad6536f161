/*
 * Shows one active device as a tree leaf. The device is the node's object and its display name is
 * the label. The tooltip is built from a property wrapper around the same device. The node can be
 * dragged, but it accepts no adds, links or drops, and its label cannot be renamed.
 */
using System;
using System.ComponentModel;
using System.Text;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal class ActiveDeviceNode : LandaliaTreeBaseNode
    {
        private readonly IActiveDevice activeDevice;
        /// <summary>
        /// Supplies the name and controller values for the tooltip, and the property descriptors
        /// that ToolTipText filters.
        /// </summary>
        private readonly ActiveDeviceWrapper<IActiveDevice> wrapper;

        public ActiveDeviceNode(IStructureProvider structureProvider, IActiveDevice activeDevice)
                               : base(structureProvider)
        {
            this.activeDevice = activeDevice;
            wrapper = new ActiveDeviceWrapper<IActiveDevice>(activeDevice);
        }

        public override string DisplayName
        {
            get
            {
                return activeDevice.DisplayName;
            }
            set
            {
                // Not supported.
            }
        }

        public override object Object
        {
            get
            {
                return activeDevice;
            }
        }

        public override string ToolTipText
        {
            get
            {
                var builder = new StringBuilder();

                OptionNode.AppendNotEmptyArgs(builder, true, TreeViews.Resources.ActiveDeviceNodeToolTipName, wrapper.DisplayName);
                OptionNode.AppendNotEmptyArgs(builder, true, TreeViews.Resources.ActiveDeviceNodeToolTipController, wrapper.Controller);

                // Only descriptors whose category is exactly "LoadData" (ordinal, case-sensitive)
                // add a line, written as "DisplayName: value". A null value leaves nothing after
                // the colon. Each value is read by passing the device itself to the descriptor.
                foreach (PropertyDescriptor descriptor in wrapper.GetProperties())
                {
                    if (descriptor == null || string.IsNullOrEmpty(descriptor.Category) || !descriptor.Category.Equals("LoadData"))
                    {
                        continue;
                    }

                    builder.AppendLine(string.Concat(descriptor.DisplayName, ": ", descriptor.GetValue(activeDevice)?.ToString()));
                }

                // Drops the line break left by the last AppendLine so the tooltip does not end in
                // an empty line.
                builder.Remove(builder.Length - Environment.NewLine.Length, Environment.NewLine.Length);

                return builder.ToString();
            }
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return true;
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }
    }
}
