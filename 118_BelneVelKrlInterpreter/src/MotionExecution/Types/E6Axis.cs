using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Special KRL structure type "E6_AXIS" to define axis specific coordinates 
    /// </summary>
    public class E6Axis : E3Axis, IE6Axis
    {
        /// <summary>
        /// These fields hide the E3Axis ones of the same name, so a default E6Axis uses its own E6
        /// declaration.
        /// </summary>
        private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.E6Axis);

        private static readonly IStructureTypeInfo DefaultTypeInfo =
            new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);

        /// <summary>
        /// Constructs a new instance of type <see cref="E6Axis"/>.
        /// Initialized with a default type info.
        /// </summary>
        public E6Axis() : this(DefaultTypeInfo)
        {
        }

        /// <summary>
        /// Constructs a new instance of type <see cref="E6Axis"/> using the specified type info.
        /// </summary>
        /// <param name="typeInfo">Provides access to all relevant type information.</param>
        public E6Axis(IStructureTypeInfo typeInfo)
            : base(typeInfo)
        {
        }

        /// <inheritdoc />
        public double? E4
        {
            // An unset E4 reads as null rather than 0.0.
            get { return GetComponentValue("E4", () => default(double?)); }
            set { this["E4"] = value; }
        }

        /// <inheritdoc />
        public double? E5
        {
            get { return GetComponentValue("E5", () => default(double?)); }
            set { this["E5"] = value; }
        }

        /// <inheritdoc />
        public double? E6
        {
            get { return GetComponentValue("E6", () => default(double?)); }
            set { this["E6"] = value; }
        }

        /// <inheritdoc />
        protected override Structure CreateNew()
        {
            // Passing this instance's TypeInfo keeps a custom type info on the new instance.
            return new E6Axis(TypeInfo);
        }
    }
}
