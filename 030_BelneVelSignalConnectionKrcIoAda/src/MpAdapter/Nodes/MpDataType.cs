/*
 * Wraps a COM data type declaration and caches its name, whether it is a structure or an array,
 * the array element type and the element count of each dimension. RefrehValues reads these values
 * from the COM object and replaces only the cached values that differ. It returns whether any
 * value changed, so callers can detect changes after re-reading a project.
 */
using System.Collections.Generic;
using System.Linq;
using SYRITIALib;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    public class MpDataType : IMpDataType
    {
        /// <summary>
        /// Shared empty list used for every non-array type, so non-array types compare equal
        /// without a new allocation.
        /// </summary>
        private static readonly List<int> NoIndicesList = new List<int>(0);

        private readonly DataType type;

        public MpDataType(DataType type)
        {
            this.type = type;

            // On the first call every property starts at its default, so Name and ArrayIndices are
            // set here; the change flag is ignored.
            this.RefrehValues();
        }

        public string Name { get; private set; }
        public bool IsStruct { get; private set; }
        public bool IsArray { get; private set; }
        public string ArrayElementType { get; private set; }
        public IList<int> ArrayIndices { get; private set; }

        public bool RefrehValues()
        {
            bool changed = false;

            string curName = this.type.Name;
            if (curName != this.Name)
            {
                this.Name = curName;
                changed = true;
            }

            bool isArray = false;
            bool isStruct = false;
            string arrayElemType = null;
            var arrayIndices = NoIndicesList;
            var datatypeKind = this.type.DataTypeKind;
            switch (datatypeKind)
            {
                case SyritiaDataTypeKind.SYRITIA_TYPE_ARRAY:
                    isArray = true;
                    arrayElemType = this.type.ArrayElementType;
                    arrayIndices = new List<int>(this.type.Dimension);
                    // Dimensions are numbered from 1, and each entry is the element count upper −
                    // lower + 1. For example, bounds 0..3 and 1..5 give the list [4, 5].
                    for (int i = 1; i <= this.type.Dimension; ++i)
                    {
                        arrayIndices.Add(this.type.GetUpperBound(i) - this.type.GetLowerBound(i) + 1);
                    }
                    break;
                case SyritiaDataTypeKind.SYRITIA_TYPE_STRUCTURE:
                    isStruct = true;
                    break;
            }

            if (this.IsStruct != isStruct)
            {
                this.IsStruct = isStruct;
                changed = true;
            }

            if (this.IsArray != isArray)
            {
                this.IsArray = isArray;
                changed = true;
            }

            if (this.ArrayElementType != arrayElemType)
            {
                this.ArrayElementType = arrayElemType;
                changed = true;
            }

            // Compared by content, so a re-read that yields a new but equal list does not count as
            // a change.
            if (!ListEquals(this.ArrayIndices, arrayIndices))
            {
                this.ArrayIndices = arrayIndices;
                changed = true;
            }

            return changed;
        }

        private static bool ListEquals(ICollection<int> lst1, IList<int> lst2)
        {
            if (lst1 == null && lst2 == null)
            {
                return true;
            }

            if (lst1 == null || lst2 == null)
            {
                return false;
            }

            if (lst1.Count != lst2.Count)
            {
                return false;
            }

            // The counts are already known to match, so indexing lst2 by the position in lst1
            // stays in range; the result is true only when every position holds the same value.
            return !(lst1.Where((t, i) => t != lst2[i]).Any());
        }
    }
}
