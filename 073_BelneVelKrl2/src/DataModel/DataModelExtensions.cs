namespace BelneVel.Krl2.DataModel
{
    using System;
    using System.Globalization;
    using System.Reflection;

    using BelneVel.Krl2.Annotations;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Reads the values of declarations and constants as managed values.
    /// </summary>
    public static class DataModelExtensions
    {
        /// <summary>
        /// Gets the initial value of a declaration (<c>DECL INT X=5</c> or <c>X[1]=5</c>) as <typeparamref name="T"/>;
        /// the default of <typeparamref name="T"/> when the declaration has no value.
        /// </summary>
        public static T GetDataValue<T>([NotNull] this IKrlDeclaration declaration)
        {
            if (declaration == null)
            {
                throw new ArgumentNullException(nameof(declaration));
            }

            var constant = (declaration as IVariableDeclaration)?.Constant ?? (declaration as IKrlArrayInitialization)?.Constant;
            return constant == null ? default(T) : ConvertConstant<T>(constant);
        }

        /// <summary>
        /// Gets the initial value of a variable declaration as a structure of type <typeparamref name="T"/> (the form
        /// another version of the model offers on the declaration itself).
        /// </summary>
        public static T GetStructDataValue<T>([NotNull] this IVariableDeclaration declaration) where T : IKrlStruct
        {
            if (declaration == null)
            {
                throw new ArgumentNullException(nameof(declaration));
            }

            return declaration.Constant.GetStructDataValue<T>();
        }

        /// <summary>
        /// Gets an aggregate constant as a structure of type <typeparamref name="T"/> (an interface names its
        /// implementation through <see cref="ImplementationAttribute"/>).
        /// </summary>
        public static T GetStructDataValue<T>([NotNull] this IKrlConstant constant) where T : IKrlStruct
        {
            if (constant == null)
            {
                throw new ArgumentNullException(nameof(constant));
            }

            var result = CreateWithActivator<T>();
            if (constant is IKrlConstantAggregate aggregate)
            {
                result.InitializeFrom(aggregate.Value);
            }

            return result;
        }

        /// <summary>
        /// Gets a constant as <typeparamref name="T"/> (the form another version of the model offers on the constant itself).
        /// </summary>
        public static T GetDataValue<T>([NotNull] this IKrlConstant constant)
        {
            if (constant == null)
            {
                throw new ArgumentNullException(nameof(constant));
            }

            return ConvertConstant<T>(constant);
        }

        /// <summary>
        /// Gets an aggregate as a structure of type <typeparamref name="T"/> (the form another version of the model
        /// offers on the aggregate itself).
        /// </summary>
        public static T GetStructDataValue<T>([NotNull] this IKrlAggregate aggregate) where T : IKrlStruct
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            var result = CreateWithActivator<T>();
            result.InitializeFrom(aggregate);
            return result;
        }

        /// <summary>
        /// Creates an instance of <typeparamref name="T"/>; for an interface the type its <see cref="ImplementationAttribute"/> names.
        /// </summary>
        public static T CreateWithActivator<T>()
        {
            return (T)Create(typeof(T));
        }

        private static object Create(Type type)
        {
            if (type.IsInterface)
            {
                type = type.GetCustomAttribute<ImplementationAttribute>()?.Type ?? throw new TypeNotSupportedException(type);
            }

            return Activator.CreateInstance(type);
        }

        private static T ConvertConstant<T>(IKrlConstant constant)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (typeof(IKrlStruct).IsAssignableFrom(type))
            {
                var result = (IKrlStruct)Create(type);
                if (constant is IKrlConstantAggregate aggregate)
                {
                    result.InitializeFrom(aggregate.Value);
                }

                return (T)result;
            }

            var value = constant.GetValue();
            if (value == null || type.IsInstanceOfType(value))
            {
                return (T)value;
            }

            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, value.ToString().TrimStart('#'), true);
            }

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
