/*
 * Groups the two monochrome path-color configurations into one selectable set with a fixed Id. At
 * construction it asks Caliburn's IoC for all exported IPathColorConfiguration instances and keeps
 * only the RCS and geometry monochrome ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.PathColor;
using UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Properties;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MonoColor
{
    [Export(typeof(IPathColorConfigurationSet))]
    public class MonoPathColorConfigurationSet : IPathColorConfigurationSet
    {
        /// <summary>
        /// Id returns this constant, so other code can identify the set by it.
        /// </summary>
        public static readonly string ConfigurationId = "Mono_Color_Configuration";

        public MonoPathColorConfigurationSet()
        {
            // Where runs deferred, so the type filter is applied each time PathColorConfiguration
            // is enumerated, not here.
            this.PathColorConfiguration = IoC.GetAll<IPathColorConfiguration>().Where(e => e is RcsMonoConfiguration || e is GeometryMonoConfiguration);
        }

        public string Name
        {
            get { return Resources.ColorConfigurationSetMonochrome; }
            // Assigning Name always throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public IEnumerable<IPathColorConfiguration> PathColorConfiguration { get; private set; }

        public string Description
        {
            get { return Resources.ColorConfigurationSetMonochromeDescription; }
        }

        public string Id
        {
            get { return MonoPathColorConfigurationSet.ConfigurationId; }
        }
    }
}
