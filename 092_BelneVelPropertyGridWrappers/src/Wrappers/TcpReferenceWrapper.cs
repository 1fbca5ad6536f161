/*
 * Wraps a tool or base reference for the property grid, with a read-only-style Index row and six
 * editable frame component rows. Renaming through DisplayName validates the new name and marks the
 * grid as changed. The rename then goes through the object's rename command when a command
 * provider service is available, and through the base setter otherwise.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.WorkVisualCommonUI.PropertyGrid;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;
using System.ComponentModel;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    /// <summary>
    /// A custom type descriptor which takes care of renaming tools and bases.
    /// </summary>
    public class TcpReferenceWrapper : NamedDomainObjectTypeDescriptorWrapper<ITcpReference>
    {
        public TcpReferenceWrapper(ITcpReference originalObject)
            : base(originalObject)
        {
        }

        /// <inheritdoc/>
        public override string DisplayName
        {
            set
            {
                // The name is validated first, so an invalid name throws before any state is
                // touched.
                KrlStringValidation.ValidateAndThrowException(typeof(ITcpReference), value);
                // The changed flag is set before the equality check, so assigning the current name
                // again still marks the grid as changed.
                WVPropertyGridStatics.Changes = true;

                var commandProvider = OriginalObject.GetService<IUICommandProvider>();

                // With no command provider available, the base setter performs the rename
                // directly.
                if (commandProvider == null)
                {
                    base.DisplayName = value;
                    return;
                }

                // An unchanged name skips the command, so no rename is run for a no-op edit.
                if (value != OriginalObject.DisplayName)
                {
                    commandProvider.GetCommand<IRenameFrameCommand>().Execute(OriginalObject, value);
                }
            }
        }

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Index row in the "Details" category, described as one-based.
            pdc.Add(new PropertyDescriptorEntry<int>(OriginalObject, "Index", 0, "Index", "Details", "The 1 based tool index", true));
            // One descriptor per component of the "Frame" property, in the order X, Y, Z, A, B, C.
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "X"));
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "Y"));
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "Z"));
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "A"));
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "B"));
            pdc.Add(new Common.FramePropertyDescriptor(OriginalObject, "Frame", "C"));
        }
    }
}
