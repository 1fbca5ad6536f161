/*
 * Lets the property view show an interactive inline form's properties by returning the form itself
 * as the property box; any other object yields null.
 */
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
    using System.ComponentModel.Composition;
    using LanviTix.Properties;

    /// <summary>
    /// Exported through MEF as one of the available property resolvers, with priority zero.
    /// </summary>
    [Export(typeof(IPropertyResolver))]
    internal class InteractiveInlineFormPropertyResolver : IPropertyResolver
    {
        public InteractiveInlineFormPropertyResolver()
        {
            Priority = 0;
        }

        public int Priority { get; }

        public bool CanHandle(object selectedObject)
        {
            return selectedObject is IInteractiveInlineForm;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            return selectedObject as IInteractiveInlineForm;
        }
    }
}
