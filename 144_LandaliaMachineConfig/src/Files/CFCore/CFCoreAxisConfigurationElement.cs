/*
 * Wraps an AxisConfiguration element and exposes its direct Axis children as a list built on first
 * read and cached, plus a bounds-checked lookup by position.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CFCoreAxisConfigurationElement
    {
        private readonly XElement element;

        public CFCoreAxisConfigurationElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        private IList<CFCoreAxisElement> axis;

        public IList<CFCoreAxisElement> Axis => axis ?? (axis = element.Elements("Axis").Select(x => new CFCoreAxisElement(x)).ToList());

        /// <summary>
        /// Indexes past the end return null: with three axes, GetAxis(2) gives the third and
        /// GetAxis(3) gives null, while a negative index reaches ElementAt and throws.
        /// </summary>
        public CFCoreAxisElement GetAxis(int index)
        {
            if (Axis.Count <= index)
            {
                return null;
            }

            return Axis.ElementAt(index);
        }
    }
}
