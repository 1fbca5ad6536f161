using System;
using System.Collections.Generic;

namespace BelneVel.CoreUtil.ProductinfoReader
{
    /// <summary>
    /// The velocity units a product can be configured to show, relative to the base unit m/s.
    /// </summary>
    public static class Units
    {
        private static readonly Dictionary<string, double> Factors = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            { "m/s", 1 },
            { "cm/s", 100 },
            { "mm/s", 1000 },
            { "m/min", 60 },
            { "cm/min", 6000 },
            { "mm/min", 60000 }
        };

        /// <summary>
        /// The unit of the given name; an unknown name gives the base unit m/s.
        /// </summary>
        public static UnitDescription GetUnit(string name)
        {
            double factor;
            return name != null && Factors.TryGetValue(name, out factor) ? new UnitDescription(name, factor) : new UnitDescription("m/s", 1);
        }
    }
}
