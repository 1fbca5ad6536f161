/*
 * Wraps an XML element and exposes its direct Axis children as NextGenAxisElement objects. The
 * objects are built once on first access and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    internal class AxisConfig
    {
        private readonly XElement element;
        private List<NextGenAxisElement> axis;
        public AxisConfig(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }
        public List<NextGenAxisElement> Axis
        {
            get
            {
                // The list is built on the first read, so XML changes made afterwards are not
                // reflected in it.
                if (axis == null)
                {
                    axis = new List<NextGenAxisElement>();
                    foreach (var axisElement in element.Elements("Axis"))
                    {
                        var axisEl = new NextGenAxisElement(axisElement);
                        axis.Add(axisEl);
                    }
                }
                return axis;
            }
        }

        public NextGenAxisElement GetAxis(int id)
        {
            // Returns null when no axis has the id, and throws InvalidOperationException when two
            // or more axes share it.
            return Axis.SingleOrDefault(a => a.Id == id);
        }
    }
}
