/*
 * Wraps a SupplyConfig element and lazily lists its Supply children as SupplyElement wrappers.
 * ToXElement replaces all child elements with newly built ones, in the layout that the schema
 * version selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    using Tools;

    internal class SupplyConfig
    {
        private readonly XElement element;

        private IList<SupplyElement> supply;

        public SupplyConfig(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        public SupplyConfig()
        {
            element = new XElement("SupplyConfig");
        }

        public IList<SupplyElement> Supply
        {
            get
            {
                if (supply == null)
                {
                    supply = element.Elements("Supply").Select(x => new SupplyElement(x)).ToList();
                }

                return supply;
            }
        }

        public XElement ToXElement(string schemaVersion)
        {
            // The list is read first so that its cache holds the original Supply children before
            // they are removed.
            var supplies = Supply;
            element.Elements().Remove();
            foreach (var supply in supplies)
            {
                // The wrappers keep their detached original elements, so later reads, setters and
                // a second call all work from that same data.
                element.Add(supply.ToXElement(schemaVersion));
            }

            return element;
        }
    }
}
