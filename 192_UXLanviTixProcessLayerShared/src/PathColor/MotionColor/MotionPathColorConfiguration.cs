/*
 * Defines an exported colour configuration with a fixed resource name; its colour definitions are
 * every IPathColorDefinition from the IoC container that accepts this instance through
 * CanSupportConfiguration, and MotionPathColorConfigurationSet picks it out by its concrete type.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor
{
    [Export(typeof(IPathColorConfiguration))]
    public class MotionPathColorConfiguration : IPathColorConfiguration, INamed
    {
        public string Name
        {
            get { return Resources.ColorConfigurationMotionAll; }
            // The name always comes from resources, so assigning it throws.
            set { throw new System.NotSupportedException(); }
        }

        public IEnumerable<IPathColorDefinition> PathColorDefinitions
        {
            // The filter runs again on each read.
            get { return IoC.GetAll<IPathColorDefinition>().Where(x => x.CanSupportConfiguration(this)); }
        }
    }
}
