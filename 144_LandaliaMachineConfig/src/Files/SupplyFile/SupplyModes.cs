/*
 * Lists the SupplyMode children of a SupplyModes element and finds one by its Setup attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal class SupplyModes
    {
        private readonly XElement element;
        private List<SupplyMode> modes;

        public SupplyModes(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Built once on first access, so later changes to the XML are not reflected.
        /// </summary>
        public List<SupplyMode> Modes => modes ?? (modes = element.Elements("SupplyMode").Select(modeElement => new SupplyMode(modeElement)).ToList());

        public SupplyMode GetMode(string setup)
        {
            if (string.IsNullOrWhiteSpace(setup))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(setup));

            // Matching ignores case using invariant rules. SingleOrDefault gives null when nothing
            // matches and throws when two modes match, e.g. Setup values "A" and "a".
            return Modes.SingleOrDefault(mode => mode.Setup.Equals(setup, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
