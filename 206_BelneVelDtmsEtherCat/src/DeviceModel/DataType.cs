/*
 * Turns a textual data type description, such as an array, a bit group or a named scalar, into a
 * flat list of typed entries with one entry per scalar element, and maps channel parameters back
 * to a known type. The public Parse splits the description into upper-case tokens and passes them
 * to a recursive private Parse. That method expands arrays and bit groups element by element and
 * otherwise looks names up in the static DataTypes table. Each returned entry is a fresh copy with
 * its IEC type, FDT type and bit length taken from a table entry, and a name built from the
 * caller's name plus index suffixes. GetDescription searches the same table by type triple instead
 * of by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using BelneVel.Dtms.Common.Xml;

	using IecDataType = BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema.iecDataType;

namespace BelneVel.Dtms.EtherCat.DeviceModel
{
    /// <summary>
    /// One scalar element holding an IEC type, an FDT type, a width in bits and a name; the
    /// constructors are private, so other code gets instances only from Parse or GetDescription.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}, BitLength={BitLength}")]
    internal class DataType 
    {
        /// <summary>
        /// Tokenizes by character class: blanks separate tokens, brackets are single tokens, a run
        /// of dots is one token, and a digit starts a new token unless it follows a digit or a
        /// letter, so names like INT24 or BIT8 stay whole. For example, "array [0..31] of byte"
        /// becomes ARRAY, [, 0, .., 31, ], OF, BYTE. An empty or blank description yields no
        /// tokens, and the recursive Parse then throws ArgumentOutOfRangeException when it reads
        /// the first one.
        /// </summary>
        public static List<DataType> Parse(string description, string name)
        {
            var tokens = new List<string>();
            var currentString = new StringBuilder();

            // Upper-cased previous character, which the dot and digit cases use to decide whether
            // to extend the current token; zero means nothing has been seen yet.
            var currentType = (char)0;
            foreach (var c in description)
            {
                // Upper-casing here makes the split and the later keyword and table name
                // comparisons case-insensitive.
                var nextType = char.ToUpperInvariant(c);
                switch (nextType)
                {
                    case ' ':
                    case '\t':
                        // Token separator detected.
                        if (currentString.Length > 0)
                        {
                            tokens.Add(currentString.ToString());
                            currentString = new StringBuilder();
                        }
                        break;
                    case '[':
                    case ']':
                        if (currentString.Length > 0)
                        {
                            tokens.Add(currentString.ToString());
                            currentString = new StringBuilder();
                        }
                        tokens.Add(nextType.ToString(CultureInfo.InvariantCulture));
                        break;
                    // Only the first dot of a run flushes the pending token, so "0..31" yields "0"
                    // and "..", which lets the ARRAY branch check for the ".." token.
                    case '.':
                        if (currentType != '.')
                        {
                            if (currentString.Length > 0)
                            {
                                tokens.Add(currentString.ToString());
                                currentString = new StringBuilder();
                            }
                        }
                        currentString.Append(nextType);
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // A digit after anything other than a digit or letter, for example after
                        // "..", opens a new token; after a letter it extends the name.
                        if (currentType < '0' || currentType > '9')
                        {
                            if (currentType < 'A' || currentType > 'Z')
                            {
                                if (currentString.Length > 0)
                                {
                                    tokens.Add(currentString.ToString());
                                    currentString = new StringBuilder();
                                }
                            }
                        }
                        currentString.Append(nextType);
                        break;
                    default:
                        currentString.Append(nextType);
                        break;
                }

                currentType = nextType;
            }

            // Add last token.
            if (currentString.Length > 0)
            {
                tokens.Add(currentString.ToString());
            }

            // Parsing starts at the first token, with the caller's name as the base for element
            // names.
            var result = Parse(tokens, 0, name);

            return result;
        }

        /// <summary>
        /// Reads one type starting at currentIndex; tokens after the element type are not examined.
        /// Malformed array syntax throws FormatException from the checks or from uint.Parse, and a
        /// token list that ends early throws ArgumentOutOfRangeException.
        /// </summary>
        private static List<DataType> Parse(List<string> description, int currentIndex, string name)
        {
            var result = new List<DataType>();
            var nextToken = description[currentIndex];

            if (nextToken == "ARRAY")
            {
                // ARRAY [0..31] OF BYTE
                if (description[++currentIndex] != "[") throw new FormatException();
                var indexStart = uint.Parse(description[++currentIndex], CultureInfo.InvariantCulture);
                if (description[++currentIndex] != "..") throw new FormatException();
                var indexEnd = uint.Parse(description[++currentIndex], CultureInfo.InvariantCulture);
                if (description[++currentIndex] != "]") throw new FormatException();
                if (description[++currentIndex] != "OF") throw new FormatException();
                // The element type is parsed with an empty name, so its entries carry only their
                // own suffixes, which are appended after this level's index; a nested array
                // therefore gives names like Ch[0][2].
                var innerType = Parse(description, ++currentIndex, string.Empty);

                // Add all elements of the array.
                for (var i = indexStart; i <= indexEnd; i++)
                {
                    // Bounds are inclusive: "ARRAY [0..1] OF INT" named Ch gives Ch[0] and Ch[1],
                    // each a 16-bit INT copy, while a start above the end gives an empty list.
                    foreach (var dataType in innerType)
                    {
                        result.Add(new DataType(dataType, name + "[" + i.ToString(CultureInfo.InvariantCulture) + "]" + dataType.Name));
                    }
                }
            }
            else if (nextToken.StartsWith("BITARR") && nextToken.Length > 6 && ushort.TryParse(nextToken.Substring(6), out ushort bitLength))
            {
                // BITARRn expands into n one-bit BOOL entries named name[0] to name[n-1]; this
                // branch is tested before the BIT branch because BITARR also starts with BIT. A
                // count of zero returns an empty list without an error.
                for (ushort i = 0; i < bitLength; i++)
                {
                    result.Add(new DataType()
                    {
                        FdtType = FDTDataTypesSchema.dataType.bitString,
                        IecType = IecDataType.BOOL,
                        BitLength = 1,
                        Name = name + "[" + i.ToString(CultureInfo.InvariantCulture) + "]",
                    });
                }
            }
            else if (nextToken.StartsWith("BIT") && nextToken.Length > 3 && ushort.TryParse(nextToken.Substring(3), out bitLength))
            {
                // BITn expands the same way, so BIT8 named S gives S[0] through S[7].
                for (ushort i = 0; i < bitLength; i++)
                {
                    result.Add(new DataType()
                    {
                        FdtType = FDTDataTypesSchema.dataType.bitString,
                        IecType = IecDataType.BOOL,
                        BitLength = 1,
                        Name = name + "[" + i.ToString(CultureInfo.InvariantCulture) + "]",
                    });
                }
            }
            else
            {
                // A bare BIT gives one unindexed bit; no table entry has that name, so the lookup
                // below adds nothing and the count check passes.
                if (nextToken.Equals("BIT"))
                {
                    result.Add(new DataType()
                    {
                        FdtType = FDTDataTypesSchema.dataType.bitString,
                        IecType = IecDataType.BOOL,
                        BitLength = 1,
                        Name = name,
                    });
                }
                // Name lookup takes the first match, so USINT resolves to the binary 8-bit entry
                // and BOOL to the byte_1 entry, even though later entries share those names.
                foreach (var dataType in DataTypes)
                {
                    if (dataType.Name == nextToken)
                    {
                        result.Add(new DataType(dataType, name));
                        break;
                    }
                }

                // Any name that is neither a bit form nor in the table is rejected.
                if (result.Count == 0) throw new FormatException();
            }

            return result;
        }

        /// <summary>
        /// Reverse lookup that returns the shared table instance, not a copy, whose IEC type, FDT
        /// type and bit length all equal the channel's; the first match wins.
        /// </summary>
        public static DataType GetDescription(FDTEtherCATChannelParameterSchema.FDTChannel parameters)
        {
            foreach (var dataType in DataTypes)
            {
                if (dataType.IecType == parameters.iecDataType &&
                    dataType.BitLength == parameters.fdt_bitLength &&
                    dataType.FdtType == parameters.fdt_dataType)
                {
                    return dataType;
                }
            }

            // Null means no table entry has that exact combination.
            return null;
        }

        /// <summary>
        /// Shared catalog of known scalar types, searched by Name in Parse and by the type triple
        /// in GetDescription. Order matters because both searches stop at the first match. Parse
        /// never returns these instances directly, only renamed copies.
        /// </summary>
        private static DataType[] DataTypes = new DataType[]
        {
            new DataType(IecDataType.USINT, FDTDataTypesSchema.dataType.binary, 8, "USINT"),
            new DataType(IecDataType.BOOL, FDTDataTypesSchema.dataType.byte_1, 1, "BOOL"),
            new DataType(IecDataType.BOOL, FDTDataTypesSchema.dataType.bitString, 1, "BOOL"),
            new DataType(IecDataType.BYTE, FDTDataTypesSchema.dataType.byte_1, 8, "BYTE"),
            new DataType(IecDataType.DINT, FDTDataTypesSchema.dataType.int_1, 32, "DINT"),
            new DataType(IecDataType.DOMAIN, FDTDataTypesSchema.dataType.dtmSpecific, 32, "DOMAIN"),
            new DataType(IecDataType.INT, FDTDataTypesSchema.dataType.int_1, 16, "INT"),
            new DataType(IecDataType.INT, FDTDataTypesSchema.dataType.int_1, 12, "INT12"),
            new DataType(IecDataType.DINT, FDTDataTypesSchema.dataType.int_1, 24, "INT24"),
            new DataType(IecDataType.LINT, FDTDataTypesSchema.dataType.int_1, 40, "INT40"),
            new DataType(IecDataType.LINT, FDTDataTypesSchema.dataType.int_1, 48, "INT48"),
            new DataType(IecDataType.LINT, FDTDataTypesSchema.dataType.int_1, 56, "INT56"),
            new DataType(IecDataType.LINT, FDTDataTypesSchema.dataType.int_1, 64, "LINT"),
            new DataType(IecDataType.LREAL, FDTDataTypesSchema.dataType.double_1, 64, "LREAL"),
            new DataType(IecDataType.REAL, FDTDataTypesSchema.dataType.float_1, 32, "REAL"),
            new DataType(IecDataType.UINT, FDTDataTypesSchema.dataType.unsigned, 16, "UINT"),
            new DataType(IecDataType.SINT, FDTDataTypesSchema.dataType.int_1, 8, "SINT"),
            new DataType(IecDataType.UDINT, FDTDataTypesSchema.dataType.unsigned, 32, "UDINT"),
            new DataType(IecDataType.UINT, FDTDataTypesSchema.dataType.unsigned, 32, "UINT32"),
            new DataType(IecDataType.UINT, FDTDataTypesSchema.dataType.unsigned, 16, "UINT"),
            new DataType(IecDataType.UINT, FDTDataTypesSchema.dataType.unsigned, 16, "UINT16"),
            new DataType(IecDataType.UINT, FDTDataTypesSchema.dataType.unsigned, 12, "UINT12"),
            new DataType(IecDataType.UDINT, FDTDataTypesSchema.dataType.unsigned, 24, "UINT24"),
            new DataType(IecDataType.ULINT, FDTDataTypesSchema.dataType.unsigned, 40, "UINT40"),
            new DataType(IecDataType.ULINT, FDTDataTypesSchema.dataType.unsigned, 48, "UINT48"),
            new DataType(IecDataType.ULINT, FDTDataTypesSchema.dataType.unsigned, 56, "UINT56"),
            new DataType(IecDataType.ULINT, FDTDataTypesSchema.dataType.unsigned, 64, "ULINT"),
            new DataType(IecDataType.USINT, FDTDataTypesSchema.dataType.unsigned, 8, "USINT"),
            new DataType(IecDataType.WORD, FDTDataTypesSchema.dataType.unsigned, 16, "WORD"),
            new DataType(IecDataType.BYTE, FDTDataTypesSchema.dataType.byte_1, 8, "BITARR8"),
            new DataType(IecDataType.DWORD, FDTDataTypesSchema.dataType.unsigned, 32, "DWORD")
        }; 

        /// <summary>
        /// Together with FdtType and BitLength, this forms the triple that GetDescription matches
        /// against channel parameters.
        /// </summary>
        public IecDataType IecType { get; private set; }
        public FDTDataTypesSchema.dataType FdtType { get; private set; }
        public uint BitLength { get; private set; }
        /// <summary>
        /// For parsed elements this is the caller's name plus any index suffixes; for table entries
        /// it is the type keyword used by the lookup.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Used by the object initializers in the bit branches, which set every property.
        /// </summary>
        private DataType()
        {
        }

        private DataType(IecDataType iecType, FDTDataTypesSchema.dataType fdtType, uint bitLength, string name)
        {
            IecType = iecType;
            FdtType = fdtType;
            BitLength = bitLength;
            Name = name;
        }

        /// <summary>
        /// Copies the type information and replaces only the name, so table entries stay unchanged
        /// when Parse renames elements.
        /// </summary>
        private DataType(DataType original, string newName)
        {
            IecType = original.IecType;
            FdtType = original.FdtType;
            BitLength = original.BitLength;
            Name = newName;
        }
    }
}
