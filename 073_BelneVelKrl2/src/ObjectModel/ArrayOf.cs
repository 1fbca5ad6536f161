using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Array data type: element type, number of dimensions and the declared size of each dimension.
    /// </summary>
    public class ArrayOf : DataType, IKrlArrayType
    {
        private readonly List<int?> sizes = new List<int?>();

        /// <summary>
        /// An array without dimensions yet; each index the parser meets adds one.
        /// </summary>
        public ArrayOf(IKrlDataType elementType)
        {
            this.ElementType = elementType;
        }

        /// <summary>
        /// A one-dimensional array of the given size (null: size not known).
        /// </summary>
        public ArrayOf(IKrlDataType elementType, int? size) : this(elementType)
        {
            this.Rank = 1;
            this.sizes.Add(size);
        }

        /// <summary>
        /// A character array of unknown size, as a string literal is.
        /// </summary>
        public static IKrlDataType Char { get; } = new ArrayOf(BaseDataType.Char, null);

        public IKrlDataType ElementType { get; }

        public int Rank { get; set; }

        public int? Size => this.sizes.Count > 0 ? this.sizes[0] : null;

        public int GetSize(int dimension)
        {
            return dimension < this.sizes.Count ? this.sizes[dimension].GetValueOrDefault() : 0;
        }

        public void UpdateSize(int size)
        {
            this.sizes.Add(size);
        }

        public override object Clone()
        {
            var clone = new ArrayOf(this.ElementType) { Rank = this.Rank, Line = this.Line, Column = this.Column, ParsedToLine = this.ParsedToLine, Module = this.Module };
            clone.sizes.AddRange(this.sizes);
            return clone;
        }

        public override string GetName()
        {
            return this.ElementType?.GetName() + "[" + new string(',', System.Math.Max(this.Rank - 1, 0)) + "]";
        }

        public override bool IsArray()
        {
            return true;
        }

        public override bool IsUnknown()
        {
            return this.ElementType == null || this.ElementType.IsUnknown();
        }

        public override bool IsAssignableFrom(IKrlDataType dataType)
        {
            // A character array takes any character array that fits into it.
            if (dataType is ArrayOf other && this.IsCharArray() && other.IsCharArray())
            {
                return this.Size == null || other.Size == null || other.Size <= this.Size;
            }

            return this.Equals(dataType);
        }

        public override bool Equals(object obj)
        {
            return obj is ArrayOf other && other.Rank == this.Rank && Equals(other.ElementType, this.ElementType);
        }

        public override int GetHashCode()
        {
            return ((this.ElementType?.GetHashCode() ?? 0) * 397) ^ this.Rank;
        }

        /// <summary>
        /// The KRL text of the element type; with <paramref name="withSize"/> the sizes follow in brackets, as in <c>CHAR[20]</c>.
        /// </summary>
        public string ToKrl(bool withSize)
        {
            var element = this.ElementType?.ToKrl() ?? string.Empty;
            if (!withSize || this.sizes.Count == 0)
            {
                return element;
            }

            return element + "[" + string.Join(",", this.sizes) + "]";
        }

        public override string ToKrl(IFormatterContext context)
        {
            return this.ElementType?.ToKrl(context) ?? string.Empty;
        }
    }
}
