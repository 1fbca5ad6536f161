/*
 * Builds the bit-transfer mappings for the transfer application file and writes each one as a
 * Mapping element. CreateMappings turns every connection that has FDT signal adapters on both its
 * application and fieldbus ends into one source range (driver, bus input, bit offset, bit length)
 * with a single ToOut destination. MergeAndOptimizeMappings then folds mappings with identical
 * source ranges together, so one source feeds several destinations. SortMappings orders the
 * mappings and each destination list by key values, using MappingComparer and ToOutComparer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo.TransferAppIo1
{
    /// <summary>
    /// One source bit range; its ToOuts are the destinations that range is copied to.
    /// </summary>
    internal class Mapping : IXmlSerializable
    {
        public string Driver { get; set; }

        public string FromBusInput { get; set; }

        public uint BitOffset { get; set; }

        public uint BitLength { get; set; }

        public List<ToOut> ToOuts { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Mapping");

            writer.WriteStartAttribute("Driver");
            writer.WriteValue(this.Driver);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("FromBusInput");
            writer.WriteValue(this.FromBusInput);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BitOffset");
            writer.WriteValue(this.BitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BitLength");
            writer.WriteValue(this.BitLength);
            writer.WriteEndAttribute();

            // A null ToOuts writes a Mapping with attributes only; mappings from CreateMappings
            // start with one destination, and merging only adds to that list.
            if (this.ToOuts != null)
            {
                foreach (var toOut in this.ToOuts)
                {
                    toOut.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        internal static List<Mapping> CreateMappings(IXmlGenerationContext context)
        {
            var result = new List<Mapping>();
            foreach (var connection in context.Connections)
            {
                // Only support FDT signal adapters
                if (
                    ConnectionHelper.GetSignalProviderSystemName(connection.Application) !=
                    "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
                    ||
                    ConnectionHelper.GetSignalProviderSystemName(connection.Fieldbus) !=
                    "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"
                )
                {
                    continue;
                }

                // The application side becomes the source range and the fieldbus side the single
                // destination.
                result.Add(new Mapping
                    {
                        Driver = connection.Application.MemoryBank.Owner.Name,
                        FromBusInput = connection.Application.MemoryBank.Name,
                        BitOffset = (uint)connection.Application.Offset,
                        BitLength = (uint)connection.BitLength,
                        ToOuts = new List<ToOut>
                                {
                                    new ToOut
                                        {
                                            Driver =
                                                connection.Fieldbus.MemoryBank
                                                .Owner
                                                .Name,
                                            ToBusOutput =
                                                connection.Fieldbus.MemoryBank.Name,
                                            ToBitOffset =
                                                (uint)connection.Fieldbus.Offset
                                        }
                                }
                    });
            }

            // Merging runs first so that the sort also orders the combined ToOut lists it
            // produces.
            MergeAndOptimizeMappings(result);
            SortMappings(result);
            return result;
        }

        /// <summary>
        /// Walks from the last entry backwards; for each entry i it looks for an earlier entry j
        /// with the same driver, bus input, bit offset and bit length, appends i's destinations to
        /// j and removes i. Example: A→X, B, A→Y gives a match at i=2, j=0, leaving A→X,Y and B.
        /// Removal happens at i, which the outer loop has already passed, so the indexes still to
        /// visit stay valid.
        /// </summary>
        internal static void MergeAndOptimizeMappings(List<Mapping> result)
        {
            for (var i = result.Count - 1; i > 0; i--)
            {
                var searchedEntry = result[i];
                for (var j = i - 1; j >= 0; j--)
                {
                    var moveEntry = result[j];

                    if (searchedEntry.Driver != moveEntry.Driver ||
                        searchedEntry.FromBusInput != moveEntry.FromBusInput ||
                        searchedEntry.BitOffset != moveEntry.BitOffset ||
                        searchedEntry.BitLength != moveEntry.BitLength)
                    {
                        continue;
                    }
                    // Merges always go to a lower index, so a chain of duplicates ends up in its
                    // first occurrence.
                    moveEntry.ToOuts.AddRange(searchedEntry.ToOuts);
                    result.RemoveAt(i);
                    // Stop at the nearest match so the destinations are added only once.
                    break;
                }
            }
        }

        /// <summary>
        /// Sorting in place makes the written order depend on the key values rather than on the
        /// order of context.Connections.
        /// </summary>
        private static void SortMappings(List<Mapping> result)
        {
            result.Sort(new MappingComparer());
            var toOutComparer = new ToOutComparer();
            foreach (var mapping in result)
            {
                mapping.ToOuts.Sort(toOutComparer);
            }
        }
    }

    /// <summary>
    /// Orders by the same four keys that merging uses for equality, comparing strings with
    /// culture-invariant rules.
    /// </summary>
    internal class MappingComparer : IComparer<Mapping>
    {
        public int Compare(Mapping x, Mapping y)
        {
            var result = string.Compare(x.Driver, y.Driver, StringComparison.InvariantCulture);
            if (result != 0) return result;
            result = string.Compare(x.FromBusInput, y.FromBusInput, StringComparison.InvariantCulture);
            if (result != 0) return result;
            result = x.BitOffset.CompareTo(y.BitOffset);
            if (result != 0) return result;
            result = x.BitLength.CompareTo(y.BitLength);
            return result;
        }
    }
}
