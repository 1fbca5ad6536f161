/*
 * Extends the measurement-point wrapper so that the grid shows a primitive's direction as well as
 * its position.
 */
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class BaseMeasurementDirectionWrapper : BaseMeasurementPointWrapper
    {
        public BaseMeasurementDirectionWrapper(IVirtualCalibrationPrimitive originalObject)
            : base(originalObject)
        {
        }

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // The base rows come first, so the grid gets the three Position entries and then the
            // three Direction entries, six in all; without this call the position rows would not
            // appear.
            base.FillProperties(pdc);
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Direction", "X", "X", "Direction",
                                                         "X value of the direction."));
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Direction", "Y", "Y", "Direction",
                                                         "Y value of the direction."));
            pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject, "Direction", "Z", "Z", "Direction",
                                                         "Z value of the direction."));
        }
    }
}
