/*
 * Bundles the RCS and geometrical process configurations into the exported set whose Id
 * PathColorConfigurationManager looks for first when it picks its default. The constructor filters
 * every configuration exported through IoC by concrete type. Name and description come from
 * resources, and Name cannot be set.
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
    [Export(typeof(IPathColorConfigurationSet))]
    public class PathColorConfigurationSet : IPathColorConfigurationSet, INamed
    {
        /// <summary>
        /// Changing this value changes which set PathColorConfigurationManager makes active at
        /// start.
        /// </summary>
        public static readonly string ConfigurationId = "Process_Color_Configuration";

        public PathColorConfigurationSet()
        {
            // Only these two concrete types are kept; any other exported configuration is left to
            // other sets.
            PathColorConfiguration = IoC.GetAll<IPathColorConfiguration>().Where(e => e is RcsPathColorConfiguration || e is GeometricalPathColorConfiguration);
        }

        public string Name
        {
            get { return Resources.ColorConfigurationSetProcess; }
            set { throw new System.NotSupportedException(); }
        }

        public string Description
        {
            get { return Resources.ColorConfigurationSetProcessDescription; }
        }

        public IEnumerable<IPathColorConfiguration> PathColorConfiguration { get; }

        public string Id
        {
            get { return ConfigurationId; }
        }
    }
}
