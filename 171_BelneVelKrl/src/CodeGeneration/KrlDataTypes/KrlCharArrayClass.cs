/*
 * KRL CHAR array that reads and writes strings through KrlCharClass elements held in 1-based
 * dimensions. Strings are turned into character elements by KrlCharArrayEncoder. Reading walks the
 * last dimension and drops trailing unset elements. The one-dimensional overloads work on the
 * whole array. The overloads that take sub-indices pick one row of a multi-dimensional array. The
 * explicit interface indexers forward to the base indexers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public class KrlCharArrayClass : KrlArrayClass<KrlCharClass>, IKrlCharArray
    {
        #region Constructors

        /// <summary>
        /// The length comes from the encoder's character count, so the array is exactly as long as
        /// the given value.
        /// </summary>
        public KrlCharArrayClass(string name, string value)
            : this(name, value, (uint)KrlCharArrayEncoder.GetKrlCharacterCount(value)) { }

        public KrlCharArrayClass(string name, string value, uint length)
            : this(name, new uint[] {length})
        {
            SetString(value);
        }
        
        public KrlCharArrayClass(string name, params uint[] lengths) : base(name, lengths) { }

        public KrlCharArrayClass(string name, params int[] lengths) : base(name, lengths) { }

        #endregion

        #region Indexers

        IKrlCharClass IKrlCharArray.this[int i]
        {
            get { return this[i]; }
            // The as cast turns anything that is not a KrlCharClass into null before it reaches
            // the base indexer.
            set { this[i] = value as KrlCharClass; }
        }

        IKrlCharClass IKrlCharArray.this[int index1, int index2]
        {
            get { return this[index1, index2]; }
            set { this[index1, index2] = value as KrlCharClass; }
        }

        IKrlCharClass IKrlCharArray.this[int index1, int index2, int index3]
        {
            get { return this[index1, index2, index3]; }
            set { this[index1, index2, index3] = value as KrlCharClass; }
        }

        IKrlCharClass IKrlCharArray.this[params int[] indices]
        {
            get { return this[indices]; }
            set { this[indices] = value as KrlCharClass; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set string
        /// </summary>
        /// <param name="value">string value</param>
        public void SetString(string value)
        {
            // Only one-dimensional arrays are accepted; multi-dimensional arrays need the overload
            // that takes indices.
            if (IndexLengths.Length > 1)
            {
                throw new ArgumentException("Multi-Dimensional Array cannot be filled with this Method. Use SetString(string value, params int[] indices) for multi-dimensional Arrays!");
            }

            KrlCharArrayEncoder newCharArray;
            if (string.IsNullOrEmpty(value))
            {
                // Null or empty input is stored as a single space, which GetString later maps back
                // to an empty string.
                value = " ";
            }
            else if (!KrlModuleModelManager.PreLoad) // on edit mode basic converted string in value is not allowed
            {
                // Outside preload the incoming text is parsed from its mixed byte format and
                // compared ordinally with the current plain string. If they are equal, nothing is
                // written and no event is raised.
                var parsedEditString = KrlCharArrayEncoder.ParseByteMixedFormat(value);
                var currentParsedString = GetString(KrlCharFormat.String);
                if (parsedEditString.Equals(currentParsedString, StringComparison.Ordinal))
                {
                    return;
                }
            }

            newCharArray = new KrlCharArrayEncoder(value);
            // The value may be shorter than the array but not longer. For a CHAR[5], a value that
            // encodes to six characters throws.
            if (newCharArray.CharCount > ContainedArray.LongLength)
            {
                throw new InvalidOperationException(
                    $"Length of value \"{value}\" exceeds the length of declaration \"{TypeName}[{Length}] {Name}\"");
            }

            try
            {
                // EditingValues covers the whole rewrite, and the finally block clears it even if
                // an assignment throws.
                EditingValues = true;
                // Index 1 is the array's lower bound, so every element is cleared to null. Later
                // reads through the indexer recreate default elements in those slots.
                Array.Clear(ContainedArray, 1, ContainedArray.Length);
                InitializeDefaults(0, new List<int>());

                // Positions start at 1 to match the lower bound used when the array was created.
                int index = 1;
                foreach (var charClass in newCharArray.GetKrlCharClasses())
                {
                    // Each assignment goes through the base SetValue, which subscribes the array
                    // to the element's ValueChanged.
                    this[index++] = charClass;
                }
            }
            finally
            {
                EditingValues = false;
            }

            // A single change event is raised after all characters have been written.
            FireValueChanged();
        }

        /// <summary>
        /// Set string to a specific sub-Indices
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="indices">sub-Indices</param>
        public void SetString(string value, params int[] indices)
        {
            // Setting the text a row already holds returns early, and no event is raised.
            var oldValue = GetString(indices);
            if (value.Equals(oldValue))
            {
                return;
            }
            
            int indexDepth = indices.Length;

            // The extra last slot holds the character position. It starts at 0 and is incremented
            // before each write, so positions run from 1 to the row length.
            int[] tempIndices = new int[indices.Length + 1];
            indices.CopyTo(tempIndices, 0);
            tempIndices[indices.Length] = 0;
            // The last dimension is the capacity of each row. With CHAR[3,10] and indices {2},
            // positions [2,1] to [2,10] are written.
            int lastDimensionLength = IndexLengths[IndexLengths.Length - 1];
            try
            {
                // Events from the individual writes are suppressed. The finally block sets the
                // flag back to true whatever it was before.
                FireChangedEventEnabled = false;
                var charArray = new KrlCharArrayEncoder(value);
                var charBuffer = charArray.GetKrlCharClasses().ToList();

                for (int i = 1; i <= lastDimensionLength; i++)
                {
                    tempIndices[indexDepth]++;
                    if (i - 1 < charBuffer.Count)
                    {
                        // Characters up to the value's length are copied in order.
                        this[tempIndices] = charBuffer[i - 1];
                    }
                    else
                    {
                        // Positions past the value's length get fresh, unset characters, so older
                        // text in the row is overwritten.
                        this[tempIndices] = new KrlCharClass(string.Empty);
                    }
                }
            }
            finally
            {
                FireChangedEventEnabled = true;
            }

            FireValueChanged();
        }

        /// <summary>
        /// get string
        /// </summary>
        /// <param name="outputStringFormat">string format</param>
        /// <param name="trimEndingSpaces">string flag for Trim(' ')</param>
        /// <returns>string</returns>
        public string GetString(KrlCharFormat outputStringFormat, bool trimEndingSpaces = false)
        {
            if (IndexLengths.Length > 1)
            {
                throw new ArgumentException(
                    "Multi-Dimensional Array cannot be read with this Method. Use public string GetString(params int[] indices) for multi-dimensional Arrays!");
            }


            // No sub-indices are passed, so the whole first dimension is read as one string.
            return GetString(outputStringFormat, trimEndingSpaces, new int[0]);
        }

        /// <summary>
        /// get string with automatic, end space trimming
        /// </summary>
        public string GetString()
        {
            return GetString(KrlCharFormat.Automatic, true);
        }

        /// <summary>
        /// get string with automatic
        /// </summary>
        /// <param name="trimEndingSpaces">string flag for Trim(' ')</param>
        public string GetString(bool trimEndingSpaces)
        {
            return GetString(KrlCharFormat.Automatic, trimEndingSpaces);
        }

        /// <summary>
        /// get string to a specific sub-Indices
        /// </summary>
        /// <param name="outputStringFormat">string format</param>
        /// <param name="indices">sub-Indices</param>
        /// <returns>string</returns>
        public string GetString(KrlCharFormat outputStringFormat, params int[] indices)
        {
            return GetString(outputStringFormat, false, indices);
        }

        /// <summary>
        /// get string to a specific sub-Indices
        /// </summary>
        /// <param name="outputStringFormat">string format</param>
        /// <param name="trimEndingSpaces">string flag for Trim(' ')</param>
        /// <param name="indices">sub-Indices</param>
        /// <returns>string</returns>
        public string GetString(KrlCharFormat outputStringFormat, bool trimEndingSpaces, params int[] indices)
        {
            // The string length is the size of the dimension that follows the given sub-indices.
            // With no indices it is IndexLengths[0].
            int stringLength = IndexLengths[indices.Length];
            
            // The copied sub-indices fill the leading slots; the last slot steps from 1 to
            // stringLength.
            int[] tempIndices = new int[IndexLengths.Length];
            indices.CopyTo(tempIndices, 0);
            tempIndices[indices.Length] = 0;
            int trailingSpaces = 0;

            var sb = new StringBuilder();
            for (int i = 1; i <= stringLength; i++)
            {
                tempIndices[indices.Length]++;
                // Reading the raw array instead of the indexer keeps empty slots from being
                // filled. The first null slot ends the string.
                var charClass = ContainedArray.GetValue(tempIndices) as KrlCharClass;
                if (charClass == null)
                {
                    break;
                }
                
                if (outputStringFormat == KrlCharFormat.Automatic)
                {
                    // Automatic lets each character use its own OutputFormat, so the result can
                    // mix plain characters and binary or hex literals.
                    sb.Append(charClass.GetString(outputStringFormat));
                }
                else
                {
                    // For an explicit format the raw characters are collected here and the whole
                    // string is re-encoded below.
                    sb.Append(charClass.Value);
                }

                // Consecutive unset elements at the end are counted; any assigned element resets
                // the count. For 'A','B',unset,unset the count is 2 and "AB" remains.
                if (charClass.IsDefaultValue)
                {
                    trailingSpaces++;
                }
                else
                {
                    trailingSpaces = 0;
                }
            }

            // Each unset element contributes exactly one character, its default space, so removing
            // one character per counted element strips them.
            string returnString = sb.Remove(sb.Length - trailingSpaces, trailingSpaces).ToString();

            if (outputStringFormat != KrlCharFormat.Automatic)
            {
                var krlCharArray = new KrlCharArrayEncoder(returnString);
                returnString = krlCharArray.GetString(outputStringFormat);     
            }

            // A lone space, which is what SetString stores for empty input, reads back as an empty
            // string.
            if (returnString == " ")
            {
                returnString = string.Empty;
            }

            if (trimEndingSpaces)
            {
                // Unlike the removal above, this also strips spaces that were explicitly assigned.
                returnString = returnString.TrimEnd(' ');
            }
            return returnString;
        }

        /// <summary>
        /// get string to a specific sub-Indices with automatic
        /// </summary>
        /// <param name="indices">sub-Indices</param>
        public string GetString(params int[] indices)
        {
            return GetString(KrlCharFormat.Automatic, indices);
        }

        /// <summary>
        /// get new instance of KrlCharArrayClass
        /// </summary>
        public override KrlComposedCustomTypeClass GetNewInstance(string variableName)
        {
            // The copy has the same lengths and a fresh type-defining character, but no element
            // values are copied.
            return new KrlCharArrayClass(variableName, IndexLengths) { TypeDefiningElement = new KrlCharClass()};
        }

        /// <summary>
        /// get new instance of KrlCharArrayClass
        /// </summary>
        public override TU GetNewInstance<TU>(string variableName)
        {
            // Only the exact type is accepted here, while the base class also accepts its base
            // types.
            if (typeof(TU) != typeof(KrlCharArrayClass))
            {
                throw new InvalidCastException(string.Format("Type {0} not allowed. Only {1} is allowed.", typeof(TU),
                    GetType()));
            }
            return new KrlCharArrayClass(variableName, IndexLengths) { TypeDefiningElement = new KrlCharClass() }
            as TU;
        }

        #endregion
    }
}
