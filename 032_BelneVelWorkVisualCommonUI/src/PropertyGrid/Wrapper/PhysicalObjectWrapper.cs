/*
 * Exposes a physical object in the property grid. Renaming is checked by KrlStringValidation
 * before the inherited setter stores the name, and the visual representation is readable but
 * hidden from the grid. FillProperties adds, in order, the mass, the three mass centre point
 * coordinates and the three inertia components. It then adds the six offset components of the
 * first geometric state, but only when the object has at least one geometric state.
 */
using System.ComponentModel;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a physical object wrapper for a property grid.
    /// </summary>
    /// <typeparam name="T">
    /// Represents the physical object.
    /// </typeparam>
    public class PhysicalObjectWrapper<T> : NamedDomainObjectTypeDescriptorWrapper<T>
        where T : IPhysicalObject
    {
        /// <summary>
        /// Provides a constructor for a physical object wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Defines the physical object that shall be wrapped.
        /// </param>
        public PhysicalObjectWrapper(T originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Provides a property to set the name of this object.
        /// </summary>
        public override string DisplayName
        {
            // Only the setter is overridden, so reading DisplayName still goes through the
            // inherited getter.
            set
            {
                // Validation runs before the base setter. If it throws, the new name is never
                // stored and no change is recorded.
                KrlStringValidation.ValidateAndThrowException(
                    typeof(T),
                    value,
                    1,
                    24);

                base.DisplayName = value;
            }
        }

        /// <summary>
        /// Provides a property to access the visual representation of a physical object.
        /// </summary>
        [Browsable(false), Description("The visual representation description of this"
                                       + " object.")]
        public string VisualRepresentation
        {
            get
            {
                return OriginalObject.VisualRepresentation;
            }
        }

        /// <summary>
        /// Fills the property grid with the load data.
        /// </summary>
        /// <param name="pdc">The property descriptor collection for the property grid.
        /// </param>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Reads and writes the "Mass" sub-entry of the "DefaultLoadData" property as a double,
            // shown under the "LoadData" category.
            pdc.Add(
                new PropertyDescriptorSubEntryDouble(
                    OriginalObj,
                    "DefaultLoadData",
                    "Mass",
                    "Mass",
                    "LoadData",
                    "The mass of the object."));
            // The three mass centre point descriptors differ only in the label and in which
            // sub-entry of "MassCenterPoint" they address.
            pdc.Add(
                new PropertyDescriptorLoadData(
                    OriginalObject,
                    "Mass center point X",
                    "MassCenterPoint",
                    "X"));
            pdc.Add(
                new PropertyDescriptorLoadData(
                    OriginalObject,
                    "Mass center point Y",
                    "MassCenterPoint",
                    "Y"));
            pdc.Add(
                new PropertyDescriptorLoadData(
                    OriginalObject,
                    "Mass center point Z",
                    "MassCenterPoint",
                    "Z"));
            // The inertia descriptors follow the same pattern as the mass centre point, addressing
            // the X, Y and Z sub-entries of "Inertia".
            pdc.Add(
                new PropertyDescriptorLoadData(OriginalObject, "Inertia X", "Inertia", "X"));
            pdc.Add(
                new PropertyDescriptorLoadData(OriginalObject, "Inertia Y", "Inertia", "Y"));
            pdc.Add(
                new PropertyDescriptorLoadData(OriginalObject, "Inertia Z", "Inertia", "Z"));

            // Offset
            if (OriginalObject.GeometricStates.Count > 0)
            {
                // Offsets are taken only from GeometricStates[0], and the Count check above
                // prevents an index error on an empty list. An object with several geometric
                // states shows and edits only the first state's offset here.
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "X",
                        "X",
                        "Offset",
                        "X Offset"));
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "Y",
                        "Y",
                        "Offset",
                        "Y Offset"));
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "Z",
                        "Z",
                        "Offset",
                        "Z Offset"));
                // The rotational components A, B and C use the same "Offset" property and category
                // as X, Y and Z, so all six appear together in one group.
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "A",
                        "A",
                        "Offset",
                        "A Offset"));
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "B",
                        "B",
                        "Offset",
                        "B Offset"));
                pdc.Add(
                    new PropertyDescriptorSubEntryDouble(
                        OriginalObject.GeometricStates[0],
                        "Offset",
                        "C",
                        "C",
                        "Offset",
                        "C Offset"));
            }
        }
    }
}
