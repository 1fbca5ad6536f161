/*
 * Presents a virtual calibration primitive in the property grid. Two read-only reflected
 * properties describe the primitive, and FillProperties then adds X, Y and Z rows for its position
 * after those reflected rows.
 */
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class BaseMeasurementPointWrapper :
        NamedDomainObjectTypeDescriptorWrapper<IVirtualCalibrationPrimitive>
    {
        public BaseMeasurementPointWrapper(IVirtualCalibrationPrimitive originalObject)
            : base(originalObject)
        {
        }

        [Category("Details")]
        [Description("The type of this virtual calibration primitive (Point, Line, Plane).")]
        public CalibrationPrimitiveType Type
        {
            get
            {
                return OriginalObject.Type;
            }
        }

        [Category("Details")]
        [Description("The base this primitive belongs to.")]
        public string Base
        {
            get
            {
                // Puts the physical object's name in parentheses after the parent frame's name:
                // frame "Base1" on object "Table" gives "Base1(Table)".
                return string.Format("{0}({1})", OriginalObject.ParentFrame.DisplayName,
                                     OriginalObject.PhysicalObject.DisplayName);
            }
        }

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Only position rows are added here; the direction wrapper calls this method first and
            // then appends its own rows.
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Position", "X", "X", "Position",
                                                         "X value of the position."));
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Position", "Y", "Y", "Position",
                                                         "Y value of the position."));
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Position", "Z", "Z", "Position",
                                                         "Z value of the position."));
        }
    }
}
