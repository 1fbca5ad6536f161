/*
 * Exports the RCS process colour configuration with a resource name; its definitions are the IoC
 * exports whose CanSupportConfiguration accepts it, and PathColorConfigurationSet picks it by
 * type.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.ProcessColor
{
    [Export(typeof(IPathColorConfiguration))]
    public class RcsPathColorConfiguration : IPathColorConfiguration, INamed
    {
        public string Name
        {
            get { return Resources.ColorConfigurationRcsProcess; }
            set { throw new System.NotSupportedException(); }
        }

        public IEnumerable<IPathColorDefinition> PathColorDefinitions
        {
            // Re-queried on each read; of the definitions shown, only PathColorDefinition matches.
            get { return IoC.GetAll<IPathColorDefinition>().Where(x => x.CanSupportConfiguration(this)); }
        }
    }
}
