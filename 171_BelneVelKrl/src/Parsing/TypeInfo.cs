/*
 * Holds the result of a type lookup, which is either the found CustomDataType with its file or a
 * set of competing candidates.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.Parsing
{
    public class TypeInfo
    {
        public TypeInfo()
        {
            AmbiguousTypes = new List<TypeInfo>();
        }

        /// <summary>
        /// A lookup counts as found only when Type is not null. FilePath alone does not count.
        /// </summary>
        public bool Exists => Type != null;
        public CustomDataType Type { get; set; }
        public string FilePath { get; set; }
        public IList<TypeInfo> AmbiguousTypes { get; set; }
        /// <summary>
        /// Any entry in AmbiguousTypes, even one, marks the result as ambiguous.
        /// </summary>
        public bool IsAmbiguous => AmbiguousTypes.Count > 0;
    }
}
