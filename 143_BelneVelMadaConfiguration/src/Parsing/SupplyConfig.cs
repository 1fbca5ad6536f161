/*
 * Holds a SupplyConfig XML element and a lazily built list of SupplyElement wrappers over its
 * direct Supply children. ToXElement replaces all children with a freshly built element for each
 * supply, in the format chosen by the schema and controller versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SupplyConfig
    {
        private readonly XElement element;

        private IList<SupplyElement> supply;

        public SupplyConfig(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public SupplyConfig()
        {
            this.element = new XElement("SupplyConfig");
        }

        public IList<SupplyElement> Supply =>
            this.supply ?? (this.supply = this.element.Elements("Supply")
                .Select(x => new SupplyElement(x))
                .ToList());

        public XElement ToXElement(string schemaVersion, Version krcVersion)
        {
            // The list must be read before the children are removed; otherwise it would be built
            // from an already emptied element.
            var supplies = Supply;
            this.element.Elements().Remove();

            foreach (var supp in supplies)
            {
                this.element.Add(supp.ToXElement(schemaVersion, krcVersion));
            }

            return this.element;
        }
    }
}
