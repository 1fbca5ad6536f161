/*
 * Turns a string property into a drop-down of a dynamic transformation variable's value display
 * names. Because the standard values are exclusive, only listed names can be chosen, and the list
 * is rebuilt from variable.Values on each GetStandardValues call.
 */
using System.ComponentModel;
using System.Linq;
using BelneVel.MadaConfiguration.Interfaces;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class DynamicVariableConverter: StringConverter
    {
        private readonly IDynamicTransformationVariable variable;

        public DynamicVariableConverter(IDynamicTransformationVariable variable)
        {
            this.variable = variable;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(variable.Values.Select(v => v.DisplayName).ToList());
        }
    }
}
