/*
 * Shows a geometric TCP in a property grid. It validates renames and adds six editable rows for
 * the X, Y, Z, A, B and C components of its Offset frame. The rows are added in FillProperties, an
 * override supplied to the base type-descriptor wrapper.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Kinematic;

    /// <summary>
    /// Represents a wrapped <see cref="IGeometricTcp"/> object.
    /// </summary>
    public class GeometricTcpWrapper : NamedDomainObjectTypeDescriptorWrapper<IGeometricTcp>
    {
        #region Constructors and Destructors

        public GeometricTcpWrapper(IGeometricTcp originalObject) : base(originalObject)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Only the setter is overridden; reading uses the base getter.
        /// </summary>
        public override string DisplayName
        {
            set
            {
                // Validation runs before base.DisplayName is assigned, so a rejected name throws
                // and never reaches the object. The bounds 1 and 24 are passed on as given.
                KrlStringValidation.ValidateAndThrowException(typeof(IGeometricTcp), value, 1, 24);
                base.DisplayName = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Each row binds the same wrapped object and the outer property name "Offset" to one
            // component name.
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "X"));
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "Y"));
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "Z"));
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "A"));
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "B"));
            pdc.Add(new PropertyDescriptorModelFrameEntry(this.OriginalObject, "Offset", "C"));
        }

        #endregion
    }
}
