/*
 * Groups the motion colour configuration into an exported configuration set with a fixed Id and
 * resource-based name and description. The constructor asks the IoC container for every exported
 * IPathColorConfiguration and keeps only MotionPathColorConfiguration instances.
 * PathColorConfigurationManager compares Id values when it picks its starting set.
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
    [Export(typeof(IPathColorConfigurationSet))]
    public class MotionPathColorConfigurationSet : IPathColorConfigurationSet, INamed
    {
        /// <summary>
        /// PathColorConfigurationManager looks first for the process set's Id, so this set starts
        /// active only if no process set is found and this one comes first.
        /// </summary>
        public static readonly string ConfigurationId = "Motion_Color_Configuration";

        public MotionPathColorConfigurationSet()
        {
            PathColorConfiguration = IoC.GetAll<IPathColorConfiguration>().Where(e => e is MotionPathColorConfiguration);
        }

        public string Name
        {
            get { return Resources.ColorConfigurationSetMotion; }
            set { throw new System.NotSupportedException(); }
        }

        public IEnumerable<IPathColorConfiguration> PathColorConfiguration { get; }

        public string Description
        {
            get { return Resources.ColorConfigurationSetMotionDescription; }
        }

        public string Id
        {
            get { return ConfigurationId; }
        }
    }
}
