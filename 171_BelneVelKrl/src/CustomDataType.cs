using System;
using System.Linq;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Specifies a <see cref="CustomDataType" />.
    /// </summary>
    public class CustomDataType : DataType
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CustomDataType" /> class.
        /// </summary>
        public CustomDataType()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CustomDataType" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public CustomDataType(string name)
        {
            Name = name;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CustomDataType" /> class with the specified
        ///     <paramref name="typeName" />.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="customType"></param>
        public CustomDataType(string typeName, KnownCustomTypes customType)
        {
            Name = typeName;
            Type = customType;
        }

        /// <summary>
        ///     Represents a data type struc member which could not be resolved to struc element. This member should be displayed in client program in
        ///     a custom visualization which indicates that the given member could not be identified.
        /// </summary>
        public static DataType InvalidStrucMember
        {
            // Returns one shared instance, so reference comparison with this property identifies
            // it.
            get { return InvalidStruc; }
        }

        /// <summary>
        ///     Gets or sets the name of the identifier.
        /// </summary>
        /// <value>The name of the identifier.</value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the user data type.
        /// </summary>
        /// <value>The user data type.</value>
        public KnownCustomTypes Type { get; internal set; }

        #region Equality members

        #region Overrides of Object

        /// <summary>
        ///     Determines whether the specified <see cref="T:System.Object" /> is equal to the current
        ///     <see cref="T:System.Object" />.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // inspired by http://msdn.microsoft.com/de-de/library/ms173147%28v=vs.80%29.aspx
            // If parameter is null, return false.
            if (obj == null)
            {
                // Only an exact CustomDataType matches; instances of subclasses are rejected.
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (obj.GetType() != typeof (CustomDataType))
            {
                return false;
            }

            // Return true if the fields match.
            return Equals((CustomDataType) obj);
        }

        /// <summary>
        ///     Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///     A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // unchecked lets the multiply and XOR wrap around instead of throwing on overflow.
            unchecked
            {
                // Name is hashed ignoring case, matching equality, so "Foo" and "FOO" hash alike.
                return (Type.GetHashCode()*397) ^ ((Name != null) ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) : 0);
            }
        }

        /// <summary>
        ///     Determines whether the specified datatype is compatible with the input .
        /// </summary>
        /// <param name="dataType">The datatype with which the input is to be compared.</param>
        /// <returns></returns>
        public override bool IsAssignableFrom(ConstantAggregate dataType)
        {
            // Enums and types with the default custom kind cannot take aggregates.
            if (Type == KnownCustomTypes.Enum || Type == default(KnownCustomTypes))
            {
                return false;
            }
            // The struct is resolved by Name through the owning module's model; with no module or
            // no model there is nothing to compare against.
            var @struc = GetStruct();
            if (@struc == null)
            {
                // we don't know the structure -> assume that aggregates don't match
                return false;
            }
            // Only the direction aggregate to struct is checked: every component must exist in the
            // struct, but struct members may be missing from the aggregate. An empty aggregate
            // therefore matches.
            foreach (var aggregateComponent in dataType.Value.Components)
            {
                // check if component was declared in structure
                var componentFound = false;
                foreach (var strucItem in @struc.Items)
                {
                    foreach (var identifier in strucItem.Items)
                    {
                        // Names are compared case-insensitively, so "X" matches "x".
                        if (identifier.Name.Equals(aggregateComponent.IdReference.Name,
                                                                                   StringComparison.InvariantCultureIgnoreCase))
                        {
                            componentFound = true;
                            break;
                        }
                    }
                    if (componentFound)
                    {
                        break;
                    }
                }
                if (!componentFound)
                {
                    // component that is used in aggregate is missing in struc , consequently struc and aggregate do not match
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///     Gets the struct.
        /// </summary>
        /// <returns></returns>
        private Struc GetStruct()
        {
            if (!HasModule)
            {
                return null;
            }
            if (!Module.HasModel)
            {
                return null;
            }
            return Module.Model.GetStruct(Name);
        }

        /// <summary>
        ///     Determines whether the specified expression is compatible with this datatype.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public bool IsAssignableFrom(Expression expression)
        {
            // Without a model on both sides, nothing can be resolved, so the result is false
            // rather than a guess.
            if (!HasModule || !Module.HasModel || !expression.HasModule)
            {
                return false;
            }
            string enumFieldName;
            if (expression.IsEnumConstant(out enumFieldName))
            {
                // search all datatypes for an appropriate enumeration
                var candidates = Module.Model.TypCache.GetTypes(Name, KnownCustomTypes.Enum);
                // Library modules come first in the enumeration search order, so they are checked
                // before user modules.
                foreach (var candidate in candidates)
                {
                    // check all modules within the model (library modules are sorted to the beginning of the list
                    foreach (var module in expression.Module.GetEnumerations(SearchScope.Ascending))
                    {
                        // does this module declare the datatype and also contains the field
                        if (module.Type.Equals(candidate) && module.Contains(enumFieldName)) return true;
                    }
                }
            }

            // A failed enum lookup falls through to a plain comparison of the expression's type.
            var resultingType = expression.GetResultingType();
            return Equals(resultingType);
        }

        /// <summary>
        ///     Outputs as KRL.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper 
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            // The type is written by its bare name, for example a declared struct name.
            return Name;
        }

        #region Overrides of Object

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Debugging text, for example "E6POS (Struc)"; it is not KRL output.
            return string.Format("{0} ({1})", Name, Type);
        }

        #endregion

        /// <summary>
        ///     Tests for equality.
        /// </summary>
        /// <param name="other">Another object to compare to.</param>
        /// <returns>True if objects are equal.</returns>
        private bool Equals(CustomDataType other)
        {
            // Check for null on left side.
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            return Equals(other.Type, Type) && other.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #endregion

        #region Overrides of DataType

        /// <summary>
        ///     Gets the name of the datatype.
        /// </summary>
        /// <returns>The name of the datatype.</returns>
        public override string GetName()
        {
            return Name;
        }

        /// <summary>
        ///     Indicates whether this instance is of <see cref="DataType.Unknown" />.
        /// </summary>
        /// <returns></returns>
        public override bool IsUnknown()
        {
            // Only the Unknown kind counts as unknown; the default kind does not.
            return Type == KnownCustomTypes.Unknown;
        }

        #endregion


        #region Private constants

        /// <summary>
        ///     private <see cref="DataType" /> used by <see cref="InvalidStrucMember" />
        /// </summary>
        private static readonly DataType InvalidStruc = new CustomDataType("InvalidStrucMember");

        #endregion
    }
}
