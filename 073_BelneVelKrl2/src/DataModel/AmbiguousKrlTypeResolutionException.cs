/*
 * Exception for a data type that resolved to more than one type: it keeps the data type and the
 * candidate types, and builds a message that names the data type and lists every candidate by its
 * string form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    public class AmbiguousKrlTypeResolutionException : Exception
    {
        public AmbiguousKrlTypeResolutionException(IKrlDataType dataType, ICollection<IKrlType> resolvedTypes)
            : base(CreateMessage(dataType, resolvedTypes))
        {
            DataType = dataType;
            // ToArray takes a copy, so later changes to the caller's collection don't change this
            // list.
            ResolvedTypes = resolvedTypes.ToArray();
        }

        public IKrlDataType DataType { get; }

        public ICollection<IKrlType> ResolvedTypes { get; }

        private static string CreateMessage(IKrlDataType dataType, IEnumerable<IKrlType> resolvedTypes)
        {
            return "There were multiple types resolved for the data type " + dataType.GetName() + ". Resolved types were " + string.Join(", ", resolvedTypes);
        }
    }
}
