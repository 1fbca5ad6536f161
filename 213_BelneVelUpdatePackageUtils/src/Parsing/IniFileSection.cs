/*
 * A named section with an ordered, freely editable list of elements and a lookup of values by key.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.PackageUtils.Parsing
{
    public class IniFileSection
    {
        public IniFileSection(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<IniFileElement> Elements { get; } = new List<IniFileElement>();

        public bool TryGetValue(string key, out string value)
        {
            // Keys match ordinally and ignoring case, and with duplicate keys the first element
            // wins; a missing key gives null and false.
            var element = Elements.Find(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
            value = element?.Value;
            return element != null;
        }
    }
}
