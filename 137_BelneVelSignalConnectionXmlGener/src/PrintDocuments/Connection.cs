/*
 * Gives each printed connection row a sort order, so that InitializeDocument can sort the list
 * before building tables. CompareTo compares three keys in turn with StringLogicalComparer: the
 * source signal name, then the target adapter name, then the target signal name. It returns the
 * first non-zero result. It throws ArgumentException when the other connection is null or when
 * either side's From is null.
 */
using Syritia.SignalConnection;
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.SignalConnection.XmlGeneration.PrintDocuments
{
    internal class Connection : IComparable<Connection>
    {
        internal IecType DataType { get; set; }
        internal Signal From { get; set; }
        internal Signal To { get; set; }

        [SuppressMessage("ReSharper", "CSharpWarnings::CS0184")]
        public int CompareTo(Connection other)
        {
            if (other == null)
            {
                throw new ArgumentException("other");
            }

            // ReSharper disable once HeuristicUnreachableCode
            if (other.From == null)
            {
                throw new ArgumentException("other.From");
            }

            // ReSharper disable once HeuristicUnreachableCode
            if (From == null)
            {
                throw new ArgumentException("From");
            }

            // The source signal name is the primary key, so rows sort by source signal before
            // adapter grouping is considered.
            var result = StringLogicalComparer.Compare(From.SignalName, other.From.SignalName);
            if (result != 0)
            {
                return result;
            }

            // This key is only reached when the source names are equal. It orders ties by target
            // adapter path, so matching rows from the same adapter pair end up next to each other.
            result = StringLogicalComparer.Compare(To.AdapterName, other.To.AdapterName);
            if (result != 0)
            {
                return result;
            }

            if (other.To == null)
            {
                throw new ArgumentException("other.To");
            }

            // ReSharper disable once HeuristicUnreachableCode
            if (To == null)
            {
                throw new ArgumentException("To");
            }

            // This is the last tie-breaker. Two connections with equal source name, target adapter
            // and target name compare as 0.
            return StringLogicalComparer.Compare(To.SignalName, other.To.SignalName);
        }
    }
}
