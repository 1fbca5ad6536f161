/*
 * Exports the geometrical process colour configuration with a resource name; its definitions are
 * the IoC exports that accept it in CanSupportConfiguration, and PathColorConfigurationSet
 * includes it alongside RcsPathColorConfiguration.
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
    public class GeometricalPathColorConfiguration : IPathColorConfiguration, INamed
    {
        public string Name
        {
            get { return Resources.ColorConfigurationGeometricalProcess; }
            set { throw new System.NotSupportedException(); }
        }

        public IEnumerable<IPathColorDefinition> PathColorDefinitions
        {
            // Of the definitions shown, only PathColorDefinition accepts this configuration;
            // MotionStatementColorDefinition refuses it.
            get { return IoC.GetAll<IPathColorDefinition>().Where(x => x.CanSupportConfiguration(this)); }
        }
    }
}
