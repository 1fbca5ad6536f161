using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Stores the name and address information of local and remote controllers.
    /// </summary>
    public class CoopInfo
    {
        /// <summary>
        /// Holds one controller's name and address as read from one team configuration entry.
        /// </summary>
        private class CoopEntry
        {
            public CoopEntry(string name, string address)
            {
                Name = name;
                Address = address;
            }

            public string Name { get; }

            public string Address { get; }
        }

        private readonly Dictionary<int, CoopEntry> coopDictionary = new Dictionary<int, CoopEntry>();

        /// <summary>
        /// Returns the name of the local controller.
        /// </summary>
        public string LocalName { get; private set; }

        /// <summary>
        /// Returns the ip address of the local controller.
        /// </summary>
        public string LocalAddress { get; private set; }

        /// <summary>
        /// Adds a controller to the list of coopworkers.
        /// </summary>
        /// <param name="coopIndex">The index of the controller, can be obtained from the $coop_krc variable</param>
        /// <param name="name">The name of the controller</param>
        /// <param name="address">The ip address of the controller</param>
        public void Add(int coopIndex, string name, string address)
        {
            // Dictionary.Add throws on a duplicate index, so each index can be added only once.
            coopDictionary.Add(coopIndex, new CoopEntry(name, address));

            // Index 1 is taken as the local controller; every other index is a remote team member.
            if (coopIndex == 1)
            {
                LocalName = name;
                LocalAddress = address;
            }
        }

        /// <summary>
        /// Returns <value>true</value> if the local name is not empty.
        /// </summary>
        /// <returns></returns>
        public bool HasLocalName()
        {
            // A name made only of whitespace counts as missing, the same as null or empty.
            return !string.IsNullOrWhiteSpace(LocalName);
        }

        /// <summary>
        /// Returns <value>true</value> if the local address is not empty.
        /// </summary>
        /// <returns></returns>
        public bool HasLocalAddress()
        {
            return !string.IsNullOrWhiteSpace(LocalAddress);
        }

        /// <summary>
        /// Returns <value>true</value> is there is not name-address pair added.
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return coopDictionary.Count == 0;
        }

        /// <summary>
        /// Returns an enumeration of all controller names including the local one.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetCoopNames()
        {
            // Names come out in dictionary order, which need not match index order, and entries
            // with a null name yield null.
            return coopDictionary.Values.Select(i => i.Name);
        }

        /// <summary>
        /// Returns the name of the controller for the specified controller index.
        /// </summary>
        /// <param name="coopIndex">The controller index</param>
        /// <returns></returns>
        public string GetNameForCoopIndex(int coopIndex)
        {
            CoopEntry name;
            // An unknown index gives an empty string rather than null or an exception.
            return coopDictionary.TryGetValue(coopIndex, out name)
                ? name.Name
                : string.Empty;
        }

        /// <summary>
        /// Returns the ip address of the controller for the specified controller index.
        /// </summary>
        /// <param name="coopIndex">The controller index</param>
        /// <returns></returns>
        public string GetAddressForCoopIndex(int coopIndex)
        {
            CoopEntry address;
            return coopDictionary.TryGetValue(coopIndex, out address)
                ? address.Address
                : string.Empty;
        }

        /// <summary>
        /// Returns the controller index for the specified controller name.
        /// </summary>
        /// <param name="name">Name of the controller</param>
        /// <returns></returns>
        public int GetCoopIndexForName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            foreach (var entry in coopDictionary)
            {
                // The match ignores case, so "Robot1" finds an entry stored as "ROBOT1"; when
                // names repeat, whichever entry the dictionary yields first wins.
                if (name.Equals(entry.Value.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return entry.Key;
                }
            }

            // 0 means no match; GetCoopNames-style indices read from the configuration start at 1,
            // so 0 never names a stored entry there.
            return 0;
        }
    }
}
