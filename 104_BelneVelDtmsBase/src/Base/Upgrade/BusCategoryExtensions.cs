using System.Collections;
using System.Collections.Generic;
using Syritia.Fdt.Container.XmlWrapper;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Base.Upgrade
{
    /// <summary>
    ///     Defines a few helper methods to work with lists of bus category strings
    ///     to more convenient lists of bus protocol enumerations
    /// </summary>
    public static class BusCategoryExtensions
    {
        /// <summary>
        ///     Converts a bus category string to a bus protocol enumeration
        /// </summary>
        /// <param name="busCategory"> A bus category string to convert </param>
        /// <returns> BusProtocols enumeration </returns>
        public static BusProtocols GetBusprotocol(this IBusCategory busCategory)
        {
            // Looks up the description for the raw category value and returns only its protocol.
            return BusProtocolDescription.Get(busCategory.BusCategoryValue).Protocol;
        }

        /// <summary>
        ///     Converts a collection of bus category strings to
        ///     a collection of bus protocol enumerations
        /// </summary>
        /// <param name="busCategories">
        ///     A collection of bus categories
        /// </param>
        /// <returns>
        ///     A collection of bus protocols
        /// </returns>
        public static IEnumerable<BusProtocols> GetBusProtocols(this IBusCategories busCategories)
        {
            // Evaluation is deferred; the category list is read only when the result is
            // enumerated.
            return GetBusProtocols(busCategories.BusCategoryList);
        }

        /// <summary>
        ///     Converts a collection of bus category strings to
        ///     a collection of bus protocol enumerations
        /// </summary>
        /// <param name="busCategories">
        ///     A collection of bus categories
        /// </param>
        /// <returns>
        ///     A collection of bus protocols
        /// </returns>
        public static IEnumerable<BusProtocols> GetBusProtocols(this IEnumerable<IBusCategory> busCategories)
        {
            foreach (IBusCategory busCategory in busCategories)
            {
                // Lazy iterator: each category is converted as the caller enumerates, so a lookup
                // failure surfaces at enumeration, not at call time.
                yield return GetBusprotocol(busCategory);
            }
        }
    }
}
