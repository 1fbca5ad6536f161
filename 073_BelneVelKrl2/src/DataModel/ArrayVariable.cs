/*
 * Models a KRL array variable as a list of ArrayMemberVariable elements plus a list of dimension
 * lengths. Values come in through ChangeValue, which splits a .NET array into one member per index
 * through ArrayHandler.Iterate, or stores a string in a single string member. Values go out
 * through GetValue, which rebuilds the array from the members with ArrayHandler.Fill and caches it
 * in currentValue, or returns a string for char arrays. Each member's Changed event clears that
 * cache, so the next read rebuilds it. Member indices are 1-based, as ArrayHandler produces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl2.DataModel
{
    internal class ArrayVariable : Variable, IVariableValueConverter
    {
        /// <summary>
        /// Every member in this list is subscribed to OnMemberChanged; AddMember and RemoveMember
        /// keep the subscription in step with membership.
        /// </summary>
        private readonly List<ArrayMemberVariable> arrayMembers;
        /// <summary>
        /// True when the constructor received explicit dimensions; ChangeType then leaves the
        /// dimensions alone instead of resizing them to the type's rank.
        /// </summary>
        private readonly bool dimensionsInitialized;

        public ArrayVariable(string name) : this(name, null)
        {
        }

        public ArrayVariable(string name, int[] arrayDimensions) : base(name)
        {
            arrayMembers = new List<ArrayMemberVariable>();

            if (arrayDimensions != null)
            {
                ArrayDimensions = arrayDimensions;
                dimensionsInitialized = true;
            }
            else
            {
                // An empty dimension list means the lengths are not known yet; GetDimensionString
                // writes it as "1".
                ArrayDimensions = Array.Empty<int>();
            }
        }

        /// <summary>
        /// Raised only when a member was actually present in the list and got removed.
        /// </summary>
        internal event EventHandler<MemberRemovedEventArgs> MemberRemoved;

        /// <summary>
        /// Any other target type fails. For a rank-1 char array, Value is already a string, so a
        /// string request is met by the first branch.
        /// </summary>
        public bool TryConvertValue<T>(out T value)
        {
            value = default(T);

            if (Value is T)
            {
                value = (T)Value;
                return true;
            }

            if (typeof(T) == typeof(string))
            {
                value = (T)(object)GetArrayAsString();
                return true;
            }

            return false;
        }

        /// <summary>Gets the variable kind.</summary>
        /// <value>The kind.</value>
        public override VariableKind VariableKind => VariableKind.Array;

        internal IReadOnlyList<ArrayMemberVariable> ArrayMembers => arrayMembers;

        internal int[] ArrayDimensions { get; set; }

        /// <summary>
        /// Subscribes before adding and does not check for duplicates; a non-member variable throws
        /// and leaves the list unchanged.
        /// </summary>
        public void AddMember(Variable variable)
        {
            if (variable is ArrayMemberVariable arrayMember)
            {
                arrayMember.Changed += OnMemberChanged;
                arrayMembers.Add(arrayMember);
            }
            else
            {
                throw new InvalidOperationException("Only ArrayMemberVariables can be added as variable member");
            }
        }

        /// <summary>
        /// Unsubscribes even when the variable is not in the list, but raises MemberRemoved only if
        /// the removal succeeded.
        /// </summary>
        public void RemoveMember(Variable variable)
        {
            if (variable is ArrayMemberVariable arrayMember)
            {
                arrayMember.Changed -= OnMemberChanged;

                if (arrayMembers.Remove(arrayMember))
                {
                    MemberRemoved?.Invoke(this, new MemberRemovedEventArgs(arrayMember));
                }
            }
            else
            {
                throw new InvalidOperationException("Only ArrayMemberVariables can be added as variable member");
            }
        }

        public override bool HasValue()
        {
            // A char array held as a single string member reports that member's state. Otherwise
            // any member or a cached value counts as a value.
            if (IsCharArray() && ArrayMembers.Count == 1)
                return ArrayMembers[0].HasValue();

            return ArrayMembers?.Count > 0 || currentValue != null;
        }

        public override string ToCode()
        {
            string krlName = ComputeKrlTypeName();
            // Zero or missing lengths appear as 1, so dimensions { 3, 0 } write the brackets as
            // [3,1].
            return this.GetModifierString() + krlName + " " + Name + "[" + GetDimensionString() + "]";
        }

        public void ClearMembers()
        {
            // Removes from the front one at a time through RemoveMember, so each member is
            // unsubscribed and announced.
            while (ArrayMembers.Count > 0)
                RemoveMember(ArrayMembers[0]);
        }

        internal override bool ChangeType(IKrlType variableType)
        {
            bool changed = base.ChangeType(variableType);

            // Only runs when the base reports a real type change and the dimensions were not fixed
            // at construction.
            if (changed && !dimensionsInitialized)
            {
                UpdateArrayDimensions();
            }

            return changed;
        }

        internal bool ChangeDimensions(int[] dimensions)
        {
            // A different rank replaces the array by the caller's own instance. The same rank
            // copies lengths entry by entry: { 3, 4 } to { 3, 5 } changes only the second entry
            // and returns true.
            bool changed = dimensions.Length != ArrayDimensions.Length;
            if (changed)
            {
                ArrayDimensions = dimensions;
                return true;
            }

            for (int i = 0; i < dimensions.Length; i++)
            {
                int newDimension = dimensions[i];
                if (ArrayDimensions[i] != newDimension)
                {
                    ArrayDimensions[i] = newDimension;
                    changed = true;
                }
            }

            return changed;
        }

        internal override bool ChangeValue(object value)
        {
            bool changed = false;

            // The new array's shape replaces the dimensions, then each element goes through
            // ChangeMember with its 1-based indices.
            if (value is Array array)
            {
                // update dimensions
                ArrayDimensions = ArrayHandler.ComputeDimensions(array);

                ArrayHandler.Iterate(array, (indices, currentMemberValue) =>
                {
                    changed |= ChangeMember(indices, currentMemberValue);
                });
            }

            if (value is string stringValue)
            {
                changed |= GetOrCreateArrayMember(stringValue);

                // Example: "HELLO" stored with no known dimensions sets them to { 5 }.
                if (changed && ArrayDimensions.Length == 0)
                {
                    ArrayDimensions = new[] { stringValue.Length };
                }
            }

            // For arrays Equals compares references, so passing a new array instance always counts
            // as a change. The stored value becomes the cache that GetValue returns.
            changed |= !Equals(currentValue, value);
            currentValue = value;

            return changed;
        }

        protected override object GetValue()
        {
            // A rank-1 char array is always rebuilt as a string from its members and bypasses the
            // cache.
            if (IsCharArray() && ArrayDimensions.Length == 1)
                return GetStringValue();

            // Rebuilds only after a member change has cleared the cache, or when no value has been
            // stored yet.
            if (currentValue == null && ArrayMembers.Count > 0)
            {
                currentValue = CreateArray();
            }

            return currentValue;
        }

        private void OnMemberChanged(object sender, VariableEventArgs e)
        {
            currentValue = null;
        }

        /// <summary>
        /// Only the rank is adjusted. Existing lengths are kept when the rank already matches;
        /// otherwise every length resets to zero, for example a rank-2 type turns { } into { 0, 0
        /// }.
        /// </summary>
        private void UpdateArrayDimensions()
        {
            if (Type.IsArrayType() && Type.ManagedType != null)
            {
                int rank = Type.ManagedType.GetArrayRank();
                if (rank != ArrayDimensions.Length)
                {
                    ArrayDimensions = Enumerable.Repeat(0, rank).ToArray();
                }
            }
        }

        private bool GetOrCreateArrayMember(string stringValue)
        {
            ArrayMemberVariable arrayMemberVariable;
            bool changed = false;
            // A single existing member is treated as the string member and updated in place. With
            // zero or several members, a new string member is added alongside any existing ones
            // and the result always counts as changed.
            if (ArrayMembers.Count == 1)
            {
                arrayMemberVariable = ArrayMembers[0];
                changed |= arrayMemberVariable.ChangeValue(stringValue);
            }
            else
            {
                arrayMemberVariable = CreateStringMember();
                arrayMemberVariable.ChangeValue(stringValue);

                // The last length only grows: with dimensions { 10 }, a 12-character string makes
                // them { 12 }, while a shorter string keeps 10.
                if (ArrayDimensions.Length != 0 && ArrayDimensions[ArrayDimensions.Length - 1] < stringValue.Length)
                {
                    ChangeDimensions(stringValue.Length);
                }

                changed = true;
            }

            return changed;
        }

        private void ChangeDimensions(int lastDimension)
        {
            ArrayDimensions[ArrayDimensions.Length - 1] = lastDimension;
        }

        private ArrayMemberVariable CreateStringMember()
        {
            // The "[]" name suffix and the single null index mark this as the string member that
            // GetStringValue looks for.
            ArrayMemberVariable arrayMemberVariable = new ArrayMemberVariable(Name + "[]", new int?[1]);
            var stringType = KrlType.FromType(typeof(string));
            arrayMemberVariable.ChangeType(stringType);
            AddMember(arrayMemberVariable);
            return arrayMemberVariable;
        }

        private string GetDimensionString()
        {
            if (ArrayDimensions.Length == 0)
                return "1";

            // Zero lengths are written as 1, so { 0, 4 } gives "1,4".
            return String.Join(",", ArrayDimensions.Select(x => Math.Max(x, 1)));
        }

        private Array CreateArray()
        {
            // Without a managed array type, an empty object array is returned instead of a typed
            // array.
            if (Type.ManagedType == null)
                return Array.Empty<object>();

            Type elementType = Type.ManagedType.GetElementType();
            if (elementType == null)
                return Array.Empty<object>();

            // Fill visits every index within the dimensions; an index with no member gets null.
            return ArrayHandler.Fill(elementType, ArrayDimensions, GetMemberValue);
        }

        private object GetMemberValue(int[] indices)
        {
            ArrayMemberVariable member = FindMember(indices);
            return member?.Value;
        }

        /// <summary>
        /// Matches index lists of equal length entry by entry, and the first match wins. A null
        /// entry never equals an int, so the string member is never found this way.
        /// </summary>
        private ArrayMemberVariable FindMember(int[] indices)
        {
            bool ArrayEquals(int[] expected, int?[] current)
            {
                if (expected.Length != current.Length)
                    return false;

                for (int i = 0; i < indices.Length; i++)
                {
                    if (expected[i] != current[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            foreach (var member in ArrayMembers)
            {
                if (ArrayEquals(indices, member.ArrayIndices))
                    return member;
            }

            return null;
        }

        /// <summary>
        /// Matches on the first index only, which serves one-dimensional char arrays.
        /// </summary>
        private ArrayMemberVariable FindMember(int firstIndex)
        {
            foreach (var member in ArrayMembers)
            {
                if (firstIndex == member.ArrayIndices[0])
                    return member;
            }

            return null;
        }

        private string GetStringValue()
        {
            if (ArrayMembers.Count == 0)
                return null;

            // A single member with a null or empty ("[]", parsed as 0) index is the string member
            // and holds the whole text.
            if (ArrayMembers.Count == 1 && (ArrayMembers[0].ArrayIndices[0] ?? 0) == 0)
                return (string)ArrayMembers[0].Value;

            // special case where a character array was generated. The string encoding
            // in that case is '"a" "b" "c"' and not '"abc"' as with a string type.

            IEnumerable<string> values = GetMemberStrings();
            // Every entry from GetMemberStrings, including the placeholder for a missing index,
            // gets one more pair of quotes before the entries are joined with spaces.
            return string.Join(" ", values.Select(x => "\"" + x + "\""));
        }

        private string GetArrayAsString()
        {
            if (ArrayMembers.Count == 0)
                return null;

            IEnumerable<string> values = GetMemberStrings();
            // A member with a null value contributes an empty entry, but its space separator is
            // still written.
            return string.Join(" ", values.Select(x => x ?? ""));
        }

        private IEnumerable<string> GetMemberStrings()
        {
            // Walks only the first dimension from index 1 to its length, so ArrayDimensions must
            // have at least one entry. A missing index yields a quoted space.
            for (int i = 0; i < ArrayDimensions[0]; i++)
            {
                ArrayMemberVariable member = FindMember(i + 1);
                if (member != null)
                {
                    yield return member.ForArrayString();
                }
                else
                {
                    yield return "\" \"";
                }
            }
        }

        private bool IsCharArray()
        {
            return Type.ManagedType == typeof(char?[]);
        }

        /// <summary>
        /// Returns true when an existing member was updated or removed, and false when a new member
        /// was created. A null value removes an existing member, but with no existing member it
        /// still creates one that holds null.
        /// </summary>
        private bool ChangeMember(int[] indices, object value)
        {
            var member = FindMember(indices);
            if (member != null)
            {
                if (value == null)
                {
                    RemoveMember(member);
                    return true;
                }
                else
                {
                    member.Change(value);
                    return true;
                }
            }

            // Requires Type.ManagedType to be an array type, since its element type becomes the
            // new member's type.
            Type arrayMemberType = Type.ManagedType.GetElementType();
            string subscripts = string.Join(", ", indices);
            // Example: indices { 1, 2 } on ARR give the name "ARR[1, 2]" and indices { 1, 2 }.
            member = new ArrayMemberVariable(Name + "[" + subscripts + "]", indices.Select(x => new int?(x)).ToArray());

            member.ChangeValue(value);

            var memberType = KrlType.FromType(arrayMemberType);
            member.ChangeType(memberType);

            AddMember(member);

            return false;
        }
    }
}
