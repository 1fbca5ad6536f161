/*
 * Exported through MEF as a path-color configuration that draws paths in a single dark orange. It
 * is one of the two configurations that MonoPathColorConfigurationSet keeps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor;
using UX.LanviTix.ProcessLayer.Shared.Properties;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MonoColor
{
    [Export(typeof(IPathColorConfiguration))]
    public class RcsMonoConfiguration : IPathColorConfiguration
    {
        public string Name
        {
            get
            {
                return Resources.ColorConfigurationRcsMonochrome;
            }
            set
            {
                // Name is fixed to the resource string, so assigning it always throws.
                throw new NotSupportedException();
            }
        }

        public IEnumerable<IPathColorDefinition> PathColorDefinitions
        {
            get
            {
                // A new one-element list is built on every get, so changes a caller makes are not
                // seen by others.
                return new List<IPathColorDefinition>() {
                    new PathColorDefinition()
                    {
                        PathColor = System.Windows.Media.Brushes.DarkOrange.Color
                    },
                };
            }
        }
    }
}
