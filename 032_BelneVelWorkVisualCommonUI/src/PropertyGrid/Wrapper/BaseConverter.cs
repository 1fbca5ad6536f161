/*
 * Supplies the property grid's drop-down for a base name: the choices are the keys of the Bases
 * map on the PathWrapper being edited.
 */
using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class BaseConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true turns the field into a drop-down list; typing other text is still
            // allowed, because exclusivity is left at the base class's default of false.
            return true;
        }

        public override StandardValuesCollection
            GetStandardValues(ITypeDescriptorContext context)
        {
            var path = context.Instance as PathWrapper;

            return new StandardValuesCollection(path.Bases.Keys);
        }
    }
}
