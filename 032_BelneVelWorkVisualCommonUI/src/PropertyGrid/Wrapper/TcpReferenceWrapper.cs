using System;
using System.ComponentModel;
using BelneVel.Atoms.PhysicalObject;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a tcp reference wrapper for a property grid.
    /// </summary>
    public class TcpReferenceWrapper : NamedDomainObjectTypeDescriptorWrapper<ITcpReference>
    {
        /// <summary>
        /// Provides a constructor for a tcp reference wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Defines the object that shall be wrapped.
        /// </param>
        public TcpReferenceWrapper(ITcpReference originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Provides a KRL conform name for axis group tools.
        /// </summary>
        public override string DisplayName
        {
            set
            {
                // Tool names follow the same KRL rule as physical objects: 1 to 24 characters,
                // otherwise an exception is thrown and the name is not changed.
                KrlStringValidation.ValidateAndThrowException(
                    typeof(ITcpReference),
                    value,
                    1,
                    24);

                base.DisplayName = value;
            }
        }

        /// <summary>
        /// Fills the property grid with the tool data.
        /// </summary>
        /// <param name="pdc">The property descriptor collection for the property grid.
        /// </param>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // The index entry is created with true as its last argument and a default of 0, while
            // the grid describes the index as 1 based.
            pdc.Add(new PropertyDescriptorEntry<int>(OriginalObject, "Index", 0, "Index", "Details", "The 1 based tool index", true));
            // The tool frame is shown as six entries, X to C, each bound to one sub value of
            // Frame.
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "X"));
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "Y"));
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "Z"));
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "A"));
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "B"));
            pdc.Add(new FramePropertyDescriptor(OriginalObject, "Frame", "C"));
        }
    }
}
