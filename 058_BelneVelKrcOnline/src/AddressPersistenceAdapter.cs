/*
 * Keeps a list of network addresses in memory, each with a count of times it was not reached,
 * loads it from AddressCache.xml under the user's application data folder and writes it back on
 * Save. Reached resets or adds an entry and NotReached raises the count of a known entry. Clean
 * drops entries whose count has reached the maximum and sorts the rest by count, lowest first.
 * Clean runs only in the constructor and in Save, so between those calls GetAllAddresses can still
 * return entries past the maximum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.AFApplicationCore;

namespace BelneVel.KrcOnline
{
    public class AddressPersistenceAdapter : IAddressPersistenceAdapter
    {
        private const string DeleteAfterTimesNotFoundName = "DeleteAfterTimesNotFound";
        private const string TimesNotReachedName = "TimesNotReached";
        private const string AddressElementName = "Address";
        private const string RootElementName = "BaseAddresses";

        /// <summary>
        /// Guards the cache list and the counters of its entries; every public member after the
        /// constructor takes this lock.
        /// </summary>
        private readonly object lockObject;
        /// <summary>
        /// Ordered by TimesNotReached ascending after each Clean, so the most often reached
        /// addresses come first.
        /// </summary>
        private readonly List<AddressEntry> cache;
        /// <summary>
        /// With the default of 20, an entry at 19 that fails once more reaches 20 and is removed by
        /// the next Save.
        /// </summary>
        private readonly int notReachedMaximum;
        private readonly string storePath;

        public AddressPersistenceAdapter()
        {
            this.lockObject = new object();
            this.storePath = Path.Combine(TheApplication.UserAppDataPath, "AddressCache.xml");
            this.notReachedMaximum = 20;
            this.cache = new List<AddressEntry>();

            if (File.Exists(this.storePath))
            {
                try
                {
                    var document = XElement.Load(this.storePath);
                    // The maximum is read before the entries; if a later step throws, entries
                    // added up to that point stay in the cache.
                    this.notReachedMaximum = GetAttribute(document, DeleteAfterTimesNotFoundName, 20);

                    // Descendants matches Address elements at any depth, and FromXElement yields
                    // null for a missing or blank Value, which the filter drops.
                    foreach (var entry in document.Descendants(AddressElementName).Select(AddressEntry.FromXElement).Where(entry => entry != null))
                    {
                        this.cache.Add(entry);
                    }
                }
                catch (Exception)
                {
                    // the NetworkScanDialog is not capable of reporting problems 
                    // and there is no need to
                }
            }

            // Runs outside the try, so the cache is pruned and sorted even when the file is absent
            // or failed to load.
            this.Clean();
        }

        public IEnumerable<string> GetAllAddresses()
        {
            lock (this.lockObject)
            {
                // ToList hands the caller a separate list, so it can be enumerated after the lock
                // is released.
                return this.cache.Select(c => c.Address).ToList();
            }
        }

        public bool NotReached(string address)
        {
            lock (this.lockObject)
            {
                AddressEntry entry;
                // Unknown addresses are not added here; the false result tells the caller nothing
                // was counted.
                if (!this.Contains(address, out entry))
                {
                    return false;
                }

                entry.TimesNotReached++;
                return true;
            }
        }

        public bool Reached(string address)
        {
            lock (this.lockObject)
            {
                AddressEntry entry;
                if (this.Contains(address, out entry))
                {
                    // One success clears the whole failure history of a known address.
                    entry.TimesNotReached = 0;
                }
                else
                {
                    // A new address goes to the front with a count of zero, so it is listed first
                    // until the next Clean sorts.
                    this.cache.Insert(0, new AddressEntry(address, 0));
                }

                return true;
            }
        }

        public void Save()
        {
            lock (this.lockObject)
            {
                // Pruning before writing keeps removed entries out of the file and leaves the
                // in-memory list pruned as well.
                this.Clean();

                // The maximum is written back as a root attribute, so the constructor reads the
                // same value on the next load.
                var document = new XElement(
                    RootElementName,
                    new XAttribute(DeleteAfterTimesNotFoundName, this.notReachedMaximum));

                foreach (var entry in this.cache)
                {
                    document.Add(entry.ToXElement());
                }

                var directoryName = Path.GetDirectoryName(this.storePath);
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Nothing here catches I/O errors, so a failed write reaches the caller of Save.
                document.Save(this.storePath);
            }
        }

        /// <summary>
        /// Returns the default when the attribute is missing or not an integer; for example, "abc"
        /// gives 20 for the maximum.
        /// </summary>
        private static int GetAttribute(XElement element, string attributeName, int defaultValue)
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
            {
                return defaultValue;
            }

            int value;
            if (!int.TryParse(attribute.Value, out value))
            {
                return defaultValue;
            }
            return value;
        }

        private void Clean()
        {
            // Walking backwards lets RemoveAt shift only indices that have already been checked.
            for (var i = this.cache.Count - 1; i >= 0; i--)
            {
                if (this.cache[i].TimesNotReached >= this.notReachedMaximum)
                {
                    this.cache.RemoveAt(i);
                }
            }

            this.cache.Sort((e1, e2) => e1.TimesNotReached.CompareTo(e2.TimesNotReached));
        }

        private bool Contains(string address, out AddressEntry entry)
        {
            // string.Equals is ordinal and case-sensitive, so "Host" and "host" are separate
            // entries.
            entry = this.cache.FirstOrDefault(e => e.Address.Equals(address));
            return entry != null;
        }

        private class AddressEntry
        {
            public AddressEntry(string address, int timesNotReached)
            {
                this.Address = address;
                this.TimesNotReached = timesNotReached;
            }

            public string Address { get; private set; }

            public int TimesNotReached { get; set; }

            public static AddressEntry FromXElement(XElement addressElement)
            {
                var address = addressElement.Attribute("Value")?.Value;
                if (string.IsNullOrWhiteSpace(address))
                {
                    return null;
                }

                var timesNotReached = 0;
                var attribute = addressElement.Attribute(TimesNotReachedName);
                if (attribute != null)
                {
                    int tmp;
                    timesNotReached = int.TryParse(attribute.Value, out tmp) ? tmp : 0;
                }

                // The stored address is trimmed, and a missing or unparseable TimesNotReached
                // counts as 0.
                return new AddressEntry(address.Trim(), timesNotReached);
            }

            /// <summary>
            /// Writes the same attribute names that FromXElement reads, so a saved entry loads back
            /// unchanged.
            /// </summary>
            public XElement ToXElement()
            {
                return new XElement(
                    AddressElementName,
                    new XAttribute("Value", this.Address),
                    new XAttribute(TimesNotReachedName, this.TimesNotReached));
            }

            public override string ToString()
            {
                return string.Format("Address: {0}, TimesNotReached: {1}", this.Address, this.TimesNotReached);
            }
        }
    }
}
