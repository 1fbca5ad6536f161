/*
 * Describes field-bus data types as an IEC type, a bit length and a display name, and keeps a
 * static table of known types. Lookups match by bit length against that table: GetCompatibleTypes
 * lists one entry per IEC type for a given width, and TryGetMergedType finds a type wide enough
 * for a group of types combined. Equality and hashing use bit length and name only, while
 * EcTypeComparer compares the IEC type alone.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Implementation
{
    public class DataType : IDataType
    {
        /// <summary>
        /// Search order matters: lookups by bit length take the first entry with that width, so 8
        /// bits resolves to BYTE and 12 bits to INT12.
        /// </summary>
        private static readonly DataType[] DataTypes =
        {
            new DataType(IecType.IECT_OCTETSTRING, 8, "BYTE"),
            new DataType(IecType.IECT_BYTE, 8, "USINT"),
            new DataType(IecType.IECT_BOOL, 1, "BOOL"),
            new DataType(IecType.IECT_DINT, 32, "DINT"),
            new DataType(IecType.IECT_DOMAIN, 32, "DOMAIN"),
            new DataType(IecType.IECT_INT, 16, "INT"),
            new DataType(IecType.IECT_INT, 12, "INT12"),
            new DataType(IecType.IECT_DINT, 24, "INT24"),
            new DataType(IecType.IECT_LINT, 40, "INT40"),
            new DataType(IecType.IECT_LINT, 48, "INT48"),
            new DataType(IecType.IECT_LINT, 56, "INT56"),
            new DataType(IecType.IECT_LINT, 64, "LINT"),
            new DataType(IecType.IECT_LREAL, 64, "LREAL"),
            new DataType(IecType.IECT_REAL, 32, "REAL"), 
            new DataType(IecType.IECT_UINT, 16, "UINT"), 
            new DataType(IecType.IECT_SINT, 8, "SINT"),
            new DataType(IecType.IECT_UDINT, 32, "UDINT"),  
            new DataType(IecType.IECT_UINT, 32, "UINT32"),
            new DataType(IecType.IECT_UINT, 16, "UINT"),
            new DataType(IecType.IECT_UINT, 16, "UINT16"),
            new DataType(IecType.IECT_UINT, 12, "UINT12"),
            new DataType(IecType.IECT_UDINT, 24, "UINT24"),
            new DataType(IecType.IECT_ULINT, 40, "UINT40"),
            new DataType(IecType.IECT_ULINT, 48, "UINT48"),
            new DataType(IecType.IECT_ULINT, 56, "UINT56"),
            new DataType(IecType.IECT_ULINT, 64, "ULINT"),
            new DataType(IecType.IECT_BYTE, 8, "USINT"),
            new DataType(IecType.IECT_WORD, 16, "WORD"),
            new DataType(IecType.IECT_OCTETSTRING, 8, "BITARR8"),
            new DataType(IecType.IECT_DWORD, 32, "DWORD"),
            new DataType(IecType.IECT_BOOL, 1, "BIT")
        };

        /// <summary>
        /// Uses the enum member's name as the display text.
        /// </summary>
        public DataType(IecType type, uint bitLength) : this(type, bitLength, type.ToString())
        {
        }

        public DataType(IecType type, uint bitLength, string name)
        {
            Type = type;
            BitLength = bitLength;
            DisplayText = name;
        }

        /// <summary>
        /// Copies a table entry under a new name so its BitLength can be changed without touching
        /// the shared entry; anything other than a DataType, null included, throws.
        /// </summary>
        private DataType(IDataType original, string newName)
        {
            if (!(original is DataType dataType))
            {
                throw new System.ArgumentException("The given IDataType was no DataType.");
            }

            Type = dataType.Type;
            BitLength = original.BitLength;
            DisplayText = newName;
        }

        public string DisplayText { get; }

        /// <summary>
        /// The private setter lets TryGetCompatibleType set a cloned entry to the exact summed
        /// width.
        /// </summary>
        public uint BitLength { get; private set; }

        public IecType Type { get; }

        /// <summary>
        /// Only the width of the argument is read. Distinct with EcTypeComparer collapses entries
        /// sharing an IecType, so 16 bits gives one INT, one UINT and one WORD.
        /// </summary>
        public static IEnumerable<IDataType> GetCompatibleTypes(IDataType dataType)
        {
            return DataTypes.Where(x => x.BitLength == dataType.BitLength).Distinct(new EcTypeComparer());
        }

        public static IEnumerable<IDataType> GetAllTypes()
        {
            return DataTypes;
        }

        /// <summary>
        /// Sums the widths of all given types and resolves that total through TryGetCompatibleType;
        /// on false, dataType is null. With krcLogic set, only an exact table width succeeds, so a
        /// total of 3 bits fails; without it, the total is padded as TryGetCompatibleType
        /// describes.
        /// </summary>
        public static bool TryGetMergedType(IEnumerable<IDataType> dataTypes, bool krcLogic, out IDataType dataType)
        {
            var sumBitLength = dataTypes.Sum(x => x.BitLength);

            if (!TryGetCompatibleType(sumBitLength, krcLogic, out DataType compatibleDataType))
            {
                dataType = null;
                return false;
            }

            if (compatibleDataType != null)
            {
                dataType = compatibleDataType;
                return true;
            }

            if (krcLogic)
            {
                dataType = null;
                return false;
            }

            dataType = new DataType(IecType.IECT_BOOL, (uint)sumBitLength);
            return true;
        }

        /// <summary>
        /// Any object that is not an IDataType compares unequal.
        /// </summary>
        public override bool Equals(object obj) =>
            this.Equals(obj as IDataType);

        /// <summary>
        /// Hashes the same two fields Equals compares, so equal instances hash alike; Type is
        /// ignored by both.
        /// </summary>
        public override int GetHashCode() =>
            unchecked((int)(this.BitLength * 397) ^ (DisplayText != null ? DisplayText.GetHashCode() : 0));

        public override string ToString() => DisplayText;

        protected bool Equals(IDataType other) =>
            other != null && this.BitLength == other.BitLength && this.DisplayText == other.DisplayText;

        /// <summary>
        /// Without krcLogic, a width that is not a multiple of 8 is rounded up to the next one: 12
        /// becomes (12 / 8 + 1) * 8 = 16, the first 16-bit entry INT is cloned, and its BitLength
        /// is set back to 12. Even 1 bit becomes a 1-bit BYTE clone here, not BOOL. If no entry has
        /// the padded width, 66 padded to 72 for instance, a 72-bit BOOL is returned.
        /// </summary>
        private static bool TryGetCompatibleType(long sumBitLength, bool krcLogic, out DataType dataType)
        {
            if (!krcLogic && sumBitLength % 8 != 0)
            {
                var newSumBitLength = (sumBitLength / 8 + 1) * 8;

                var compatibleType = DataTypes.FirstOrDefault(x => x.BitLength == (uint)newSumBitLength);

                if (compatibleType != null)
                {
                    dataType = new DataType(compatibleType, compatibleType.DisplayText);
                    dataType.BitLength = (uint) sumBitLength;
                    return true;
                }

                dataType = new DataType(IecType.IECT_BOOL, (uint)newSumBitLength, "BOOL");
                return true;
            }

            // Multiples of 8, and every width when krcLogic is set, need an exact table match; 128
            // bits, for one, finds none and gives false with a null type.
            dataType = DataTypes.FirstOrDefault(x => x.BitLength == sumBitLength);
            return dataType != null;
        }
    }
}
