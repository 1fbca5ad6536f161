using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Offers the tool names of the PathWrapper being edited as a drop-down list.
    /// </summary>
    public class ToolConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var path = context.Instance as PathWrapper;

            return new StandardValuesCollection(path.Tools.Keys);
        }
    }
}
