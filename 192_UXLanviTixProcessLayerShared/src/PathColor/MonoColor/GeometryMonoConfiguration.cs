/*
 * Exported through MEF as a path-color configuration that colors paths a single green. Its name
 * comes from localized resources and cannot be changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.Programming.TechnologyCore.Statements;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.PathColor.MotionColor;
using Caliburn.Micro;
using System.Windows.Media.Media3D;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor.MonoColor
{
    [Export(typeof(IPathColorConfiguration))]
    public class GeometryMonoConfiguration : IPathColorConfiguration
    {
        public string Name
        {
            get { return Resources.ColorConfigurationGeometryMonochrome; }
            // Assigning Name always throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public IEnumerable<IPathColorDefinition> PathColorDefinitions
        {
            get 
            {
                // Each get builds a new one-element list, so callers never receive a shared list.
                return new List<IPathColorDefinition>() {
                    new PathColorDefinition()
                    {
                        PathColor = System.Windows.Media.Brushes.Green.Color
                    },
                }; 
            }
        }
    }
}
