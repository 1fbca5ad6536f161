namespace BelneVel.Krl2.DataModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Annotations;
    using Contracts;
    using ObjectModel;

    /// <summary>
    /// Represents a Krl 2.3 data type.
    /// </summary>
    [DebuggerDisplay("{KrlName} mapped to => {ManagedType?.Name}")]
    public sealed class KrlType : IKrlType, IEquatable<KrlType>
    {
        #region Static Fields

        /// <summary>
        /// Keyed case-insensitively, so a struct registered as "FRAME" is also found under "frame"
        /// or "Frame".
        /// </summary>
        private static readonly Dictionary<string, IKrlType> BuildInTypes =
            new Dictionary<string, IKrlType>(StringComparer.OrdinalIgnoreCase);

        private static readonly Type KlrStructType = typeof(IKrlStruct);

        /// <summary>
        /// Matched against the exact type before nullable unwrapping, so both the plain and the
        /// nullable form of each base type must appear here.
        /// </summary>
        private static readonly HashSet<Type> SupportedBaseTypes = new HashSet<Type>
                                                                 {
                                                                     typeof(int), typeof(int?), typeof(double),
                                                                     typeof(double?), typeof(bool), typeof(bool?),
                                                                     typeof(char), typeof(char?), typeof(string)
                                                                 };

        private static readonly Dictionary<IKrlDataType, IKrlType> TypeCache =
            new Dictionary<IKrlDataType, IKrlType>();

        /// <summary>
        /// Value types map to their nullable forms, so a declaration with no assigned value can
        /// still be held as null.
        /// </summary>
        private static readonly Dictionary<IKrlDataType, Type> TypeMap = new Dictionary<IKrlDataType, Type>
                                                                   {
                                                                       {BaseDataType.Int, typeof(int?)},
                                                                       {BaseDataType.Real, typeof(double?)},
                                                                       {BaseDataType.Bool, typeof(bool?)},
                                                                       {BaseDataType.Char, typeof(char?)},
                                                                       {BaseDataType.E6Pos, typeof(IKrlE6Pos)},
                                                                       {BaseDataType.E3Pos, typeof(IKrlE3Pos)},
                                                                       {BaseDataType.Pos, typeof(IKrlPos)},
                                                                       {BaseDataType.Frame, typeof(IKrlFrame)},
                                                                       {BaseDataType.E6Axis, typeof(IKrlE6Axis)},
                                                                       {BaseDataType.E3Axis, typeof(IKrlE3Axis)},
                                                                       {BaseDataType.Axis, typeof(IKrlAxis)}
                                                                   };

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Bool, Char, Int and Real are assigned first; they depend only on ComputeKrlTypeName,
        /// which falls through to the attribute lookup only for types it does not handle directly.
        /// </summary>
        static KrlType()
        {
            Bool = FromType(typeof(bool?));
            Char = FromType(typeof(char?));
            Int = FromType(typeof(int?));
            Real = FromType(typeof(double?));

            // Every exported KrlTypedStruct subclass that carries a KrlTypeNameAttribute becomes a
            // built-in type. If two classes share a name, the later one in reflection order
            // replaces the earlier one.
            foreach (var type in typeof(KrlType).Assembly.GetExportedTypes().Where(t => typeof(KrlTypedStruct).IsAssignableFrom(t)))
            {
                var attribute = (KrlTypeNameAttribute)type.GetCustomAttributes(typeof(KrlTypeNameAttribute), true).FirstOrDefault();

                if (attribute?.Name != null)
                {
                    BuildInTypes[attribute.Name] = new KrlType(attribute.Name, type);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlType"/> class.
        /// </summary>
        /// <param name="krlName">Krl data type name.</param>
        public KrlType([NotNull] string krlName)
            : this(krlName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlType"/> class.
        /// </summary>
        /// <param name="krlName">Krl data type name.</param>
        /// <param name="managedType">Managed data type that represents the Krl data type.</param>
        public KrlType([NotNull] string krlName, Type managedType)
        {
            KrlName = krlName ?? throw new ArgumentNullException(nameof(krlName));
            ManagedType = managedType;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// The ResolveKrlTypeEventHandler delegate.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The <see cref="KrlTypeResolutionEventArgs"/> instance containing the event data.</param>
        /// <returns>An <see cref="IKrlType"/> instance.</returns>
        public delegate IKrlType ResolveKrlTypeEventHandler(object sender, KrlTypeResolutionEventArgs args);

        /// <summary>
        /// Raised to resolve the managed type that represents an Krl data type.
        /// </summary>
        public static event ResolveKrlTypeEventHandler KrlTypeResolve;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the <see cref="KrlType"/> is an array type. 
        /// </summary>
        public bool IsArrayType()
        {
            // If a managed type is known, its IsArray decides. Otherwise the textual name decides,
            // so "CHAR[]" with no managed type counts as an array.
            return ManagedType?.IsArray ?? KrlName.EndsWith("]");
        }

        /// <summary>
        /// Gets a <see cref="KrlType"/> instance that represents the data type BOOL.
        /// </summary>
        public static IKrlType Bool { get; }

        /// <summary>
        /// Gets a <see cref="KrlType"/> instance that represents the data type CHAR.
        /// </summary>
        public static IKrlType Char { get; }

        /// <summary>
        /// Gets a <see cref="KrlType"/> instance that represents the data type INT.
        /// </summary>
        public static IKrlType Int { get; }

        /// <summary>
        /// Gets a <see cref="KrlType"/> instance that represents the data type REAL.
        /// </summary>
        public static IKrlType Real { get; }

        /// <summary>
        /// Gets the krl data type name.
        /// </summary>
        public string KrlName { get; }

        /// <summary>
        /// Gets the managed type that represents a Krl data type.
        /// </summary>
        public Type ManagedType { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Computes the krl typename based on the specified managed type.
        /// </summary>
        /// <param name="type">Managed type for whose value the krl typename should be computed.</param>
        /// <param name="value">Value which is usually dependent upon the specified managed type.</param>
        /// <returns>Krl type name.</returns>
        public static string ComputeKrlTypeName([NotNull] Type type, object value)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // A value that reports its own type name takes precedence over anything derived from
            // the managed type. This lets a value of a general struct type carry its concrete
            // name.
            var typeNameProvider = value as IHaveKrlType;

            if (typeNameProvider != null)
            {
                return typeNameProvider.TypeName;
            }

            // Nullable<T> is unwrapped so that int and int? both map to INT.
            var baseType = Nullable.GetUnderlyingType(type) ?? type;

            if (baseType == typeof(int))
            {
                return "INT";
            }

            if (baseType == typeof(bool))
            {
                return "BOOL";
            }

            // Short is reported as REAL, not INT.
            if (baseType == typeof(double) || (baseType == typeof(short)))
            {
                return "REAL";
            }

            if (baseType == typeof(char))
            {
                return "CHAR";
            }

            if (baseType == typeof(string))
            {
                // A managed string is the character array "CHAR[]", not a single CHAR.
                return "CHAR[]";
            }

            if (type.IsArray && type.HasElementType)
            {
                var arrayRank = type.GetArrayRank();
                // The separator reflects the rank: rank 1 gives "[]", rank 2 joins two empty
                // strings to give "[,]", and rank 3 gives "[,,]".
                var commaCount = arrayRank == 1 ? string.Empty : string.Join(",", Enumerable.Repeat(string.Empty, arrayRank));

                // The element name is computed from the first element of the value, so an element
                // that reports its own type name sets the array's name. An empty or null value
                // falls back to the element type alone.
                return ComputeKrlTypeName(type.GetElementType(), GetFirst(value)) + "[" + commaCount + "]";
            }

            var attribute = (KrlTypeNameAttribute)baseType.GetCustomAttributes(typeof(KrlTypeNameAttribute), true).FirstOrDefault();

            // Types without a KrlTypeNameAttribute yield "UNKNOWN" instead of throwing.
            return attribute?.Name ?? "UNKNOWN";
        }

        /// <summary>
        /// Returns null for a non-list or an empty list, which makes the caller fall back to the
        /// static element type.
        /// </summary>
        private static object GetFirst(object value)
        {
            if (value is IList valueAsList && valueAsList.Count > 0)
            {
                var enumerator = valueAsList.GetEnumerator();
                
                enumerator.MoveNext();

                var first = enumerator.Current;

                (enumerator as IDisposable)?.Dispose();

                return first;
            }

            return null;
        }

        /// <summary>
        /// Computes the krl typename based on the specified managed type.
        /// </summary>
        /// <param name="type">Managed type for whose value the krl typename should be computed.</param>
        /// <returns>Krl type name.</returns>
        public static string ComputeKrlTypeName([NotNull] Type type)
        {
            return ComputeKrlTypeName(type, null);
        }

        /// <summary>
        /// Throws a <see cref="TypeNotSupportedException"/> if KRL 2.3 does not support the specified managed type.
        /// </summary>
        /// <param name="type">The managed type to test.</param>
        /// <exception cref="TypeNotSupportedException">KRL 2.3 does not support the specified managed type.</exception>
        public static void EnsureTypeIsSupported([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (SupportedBaseTypes.Contains(type))
            {
                return;
            }

            // Unwrapped only after the set lookup above, so the checks below see the underlying
            // type. For example, a nullable enum is accepted through IsEnum.
            type = Nullable.GetUnderlyingType(type) ?? type;

            if (type.IsEnum)
            {
                // any enum type OK
                return;
            }

            if (KlrStructType.IsAssignableFrom(type))
            {
                // any type that implements IKrlStruct is supported
                return;
            }

            if (typeof(IKrlEnum).IsAssignableFrom(type))
            {
                return;
            }

            if (type.IsArray && type.HasElementType)
            {
                // check element type of array
                var elementType = type.GetElementType();

                if (elementType != null)
                {
                    // Arrays are checked recursively, so jagged arrays of supported types pass and
                    // an unsupported element type throws for the whole array.
                    EnsureTypeIsSupported(elementType);

                    return;
                }
            }

            throw new TypeNotSupportedException(type);
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance that represents the specified Krl data type name.
        /// </summary>
        /// <param name="krlTypeName">Name of the Krl data type.</param>
        /// <returns>A <see cref="KrlType"/> instance for the specified Krl data type name.</returns>
        public static IKrlType FromName([NotNull] string krlTypeName)
        {
            if (krlTypeName == null)
            {
                throw new ArgumentNullException(nameof(krlTypeName));
            }

            IKrlType krlType;

            // The name is resolved as a struct first and as an enum second. A name that resolves
            // either way takes the struct result, and a name that resolves as neither returns
            // null.
            if (TryResolveType(new CustomDataType(krlTypeName, KnownCustomTypes.Struc), out krlType))
            {
                return krlType;
            }

            if (TryResolveType(new CustomDataType(krlTypeName, KnownCustomTypes.Enum), out krlType))
            {
                return krlType;
            }

            return null;
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance based on an array initialization.
        /// </summary>
        /// <param name="arrayInitialization">The array initialization.</param>
        /// <returns>A KLR type for an array initialization.</returns>
        public static IKrlType FromDeclaration([NotNull] IKrlArrayInitialization arrayInitialization)
        {
            // A CHAR array whose last dimension has no size is treated as a string, not as
            // char?[].
            bool ManagedTypeShouldBeString(Type managedType)
            {
                return (managedType == typeof(char?)) && (arrayInitialization.Indices.Count > 0) &&
                       !arrayInitialization.Indices.Last().HasValue;
            }

            if (arrayInitialization == null)
            {
                throw new ArgumentNullException(nameof(arrayInitialization));
            }

            if (arrayInitialization.GetArrayDeclaration()?.Type is IKrlArrayType arrayType)
            {
                var elementType = arrayType.ElementType;

                var krlTypeName = elementType.GetName();
                // If the element type is unknown, it is inferred from the initializer constant,
                // which can yield null when there is no constant or the constant kind is
                // unrecognized.
                var managedType = elementType.IsUnknown() ? ComputeTypeFromConstant(arrayInitialization.Constant) : GetVariableTypeFromKrlType(elementType);

                if (ManagedTypeShouldBeString(managedType))
                {
                    return new KrlType(krlTypeName, typeof(string));
                }

                return new KrlType(krlTypeName, managedType);
            }

            // Returns null when there is no array declaration or its type is not an array type.
            return null;
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance based on a KRL declaration.
        /// </summary>
        /// <param name="variableDeclaration">The a variable declaration.</param>
        /// <returns>The <see cref="KrlType"/>.</returns>
        public static IKrlType FromDeclaration([NotNull] IVariableDeclaration variableDeclaration)
        {
            IKrlType ComputeKrlType()
            {
                if (TryResolveType(variableDeclaration.Type, out var krlType))
                {
                    return krlType;
                }

                //// Ambiguous VariableDataType with also unknown custom type (e.g. just declared in this module) needs special 
                //// handling to distinguish between enum and struc types.
                if (variableDeclaration.Constant is ConstantEnum)
                {
                    return new KrlType(variableDeclaration.Type.GetName(), typeof(IKrlEnum));
                }

                if (variableDeclaration.Constant is ConstantAggregate)
                {
                    return new KrlType(variableDeclaration.Type.GetName(), typeof(IKrlStruct));
                }

                return new KrlType(variableDeclaration.Type.GetName());
            }

            if (variableDeclaration == null)
            {
                throw new ArgumentNullException(nameof(variableDeclaration));
            }

            // Only types marked unknown go through resolution. For known types the name and
            // managed type come straight from the mapping.
            if (variableDeclaration.Type.IsUnknown())
            {
                return ComputeKrlType();
            }

            var type = GetVariableTypeFromKrlType(variableDeclaration.Type);

            return new KrlType(variableDeclaration.Type.GetName(), type);
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance based on the specified managed variable type.
        /// </summary>
        /// <param name="type">The managed variable type.</param>
        /// <param name="value">A variable with the specified managed type.</param>
        /// <returns>The <see cref="KrlType"/>.</returns>
        /// <exception cref="ArgumentNullException">The specified type is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The specified type is not supported.</exception>
        public static IKrlType FromType([NotNull] Type type, object value)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            var krlTypeName = ComputeKrlTypeName(type, value);

            // The managed type is stored in nullable form. For example, FromType(typeof(int))
            // stores int?, so it equals the Int instance.
            return new KrlType(krlTypeName, EnsureIsNullable(type));
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance based on the specified managed variable type.
        /// </summary>
        /// <param name="type">The managed variable type.</param>
        /// <returns>The <see cref="KrlType"/>.</returns>
        /// <exception cref="ArgumentNullException">The specified type is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The specified type is not supported.</exception>
        public static IKrlType FromType([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            var krlTypeName = ComputeKrlTypeName(type);

            return new KrlType(krlTypeName, EnsureIsNullable(type));
        }

        /// <inheritdoc />
        public bool Equals(KrlType other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Names compare case-insensitively but the managed type must match exactly, so ("int",
            // int?) and ("INT", int) are not equal.
            return string.Equals(KrlName, other.KrlName, StringComparison.OrdinalIgnoreCase) &&
                   ManagedType == other.ManagedType;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((KrlType)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes only the name with the same case-insensitive comparer as Equals, so instances
            // that are equal hash alike.
            return KrlName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(KrlName);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "KrlName: " + KrlName + ", ManagedTypeName: " + ManagedType?.Name;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the constant is missing or of any other kind, leaving the managed type
        /// unset.
        /// </summary>
        private static Type ComputeTypeFromConstant(IKrlConstant constant)
        {
            if (constant == null)
            {
                return null;
            }

            switch (constant)
            {
                case ConstantInteger _:
                    return typeof(int?);
                case ConstantReal _:
                    return typeof(double?);
                case ConstantBool _:
                    return typeof(bool?);
                case ConstantChar _:
                    return typeof(char?);
                case ConstantEnum _:
                    return typeof(IKrlEnum);
                case ConstantAggregate _:
                    return typeof(IKrlStruct);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reference types and already-nullable types pass through unchanged. Plain value types
        /// become Nullable&lt;T&gt;, so double becomes double?.
        /// </summary>
        private static Type EnsureIsNullable(Type type)
        {
            // remove nullable type constructor if specified
            type = Nullable.GetUnderlyingType(type) ?? type;

            // if base type is a value type, make it nullable, otherwise return type as is 
            return type.IsValueType ? typeof(Nullable<>).MakeGenericType(type) : type;
        }

        /// <summary>
        /// Creates a new <see cref="KrlType"/> instance that represents the specified Krl data type name.
        /// </summary>
        /// <param name="dataType">Data type of a KRL type.</param>
        /// <returns>A <see cref="KrlType"/> instance for the specified Krl data type name.</returns>
        [CanBeNull]
        private static Type GetVariableTypeFromKrlType([NotNull] IKrlDataType dataType)
        {
            if (dataType == null)
            {
                throw new ArgumentNullException(nameof(dataType));
            }

            if (TypeMap.TryGetValue(dataType, out var type))
            {
                return type;
            }

            if (dataType is IKrlArrayType arrayType)
            {
                // A rank 1 array needs MakeArrayType() without an argument. MakeArrayType(1)
                // creates a multidimensional-style array type that is not equal to T[].
                var elementType = GetVariableTypeFromKrlType(arrayType.ElementType);

                if (elementType == null)
                {
                    return null;
                }

                if (arrayType.Rank == 1)
                {
                    return elementType.MakeArrayType();
                }

                return elementType.MakeArrayType(arrayType.Rank);
            }

            if (dataType.IsStruc())
            {
                // An unresolved struct falls back to the IKrlStruct interface instead of returning
                // null.
                return ResolveType(dataType)?.ManagedType ?? typeof(IKrlStruct);
            }

            if (dataType.IsEnum())
            {
                return typeof(IKrlEnum);
            }

            return null;
        }

        private static bool TryResolveType(IKrlDataType dataType, out IKrlType type)
        {
            type = ResolveType(dataType);

            return type != null;
        }

        /// <summary>
        /// Resolves the <see cref="IKrlType"/> for the specified repository type.
        /// </summary>
        /// <param name="dataType">The data type to resolve.</param>
        /// <returns>An <see cref="IKrlType"/> instance.</returns>
        internal static IKrlType ResolveType(IKrlDataType dataType)
        {
            // Results are cached per data type key, so later handlers are not consulted again for
            // the same key. Misses are never cached and are retried on every call.
            if (TypeCache.TryGetValue(dataType, out var krlDataType))
            {
                return krlDataType;
            }

            // Every handler is invoked separately instead of calling the event directly. A direct
            // call would return only the last handler's result, and collecting all of them lets
            // conflicts be detected.
            var eventHandlers = KrlTypeResolve?.GetInvocationList() ?? new Delegate[] { };
            var eventArgs = new KrlTypeResolutionEventArgs(dataType, dataType.Module?.Model);
            var types = new HashSet<IKrlType>();

            foreach (var handler in eventHandlers)
            {
                var type = (IKrlType)handler.DynamicInvoke(null, eventArgs);

                // Duplicates are dropped via equality, so handlers that return equal types do not
                // count as a conflict.
                if ((type != null) && !types.Contains(type))
                {
                    types.Add(type);
                }
            }

            // Built-in types are consulted only when no handler answered, so a handler can
            // override a built-in name.
            if ((types.Count == 0) && BuildInTypes.TryGetValue(dataType.GetName(), out krlDataType))
            {
                types.Add(krlDataType);
            }

            if (types.Count > 1)
            {
                // More than one distinct result is an error rather than a silent pick.
                throw new AmbiguousKrlTypeResolutionException(dataType, types);
            }

            var firstType = types.FirstOrDefault();

            if (firstType != null)
            {
                TypeCache[dataType] = firstType;
            }

            return firstType;
        }

        #endregion
    }
}
