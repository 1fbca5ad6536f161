/*
 * Wraps a supply modes XML element, caches its SupplyMode children as objects, and looks up a mode
 * by its Setup name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
    internal class SupplyModes
    {
        private readonly XElement element;
        private List<SupplyMode> modes;

        public SupplyModes(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public List<SupplyMode> Modes => modes ?? (modes = element
                                                       .Elements("SupplyMode")
                                                       .Select(modeElement => new SupplyMode(modeElement))
                                                       .ToList());

        /// <summary>
        /// Null, empty or whitespace setup throws ArgumentException. Matching ignores case using
        /// the invariant culture. No match returns null, and two modes whose Setup differs only in
        /// case, such as "A" and "a", make SingleOrDefault throw InvalidOperationException.
        /// </summary>
        public SupplyMode GetMode(string setup)
        {
            if (string.IsNullOrWhiteSpace(setup))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(setup));
            }

            return Modes.SingleOrDefault(mode => mode.Setup.Equals(setup, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the wrapped element itself, so changes made to it appear in the document it
        /// belongs to.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
