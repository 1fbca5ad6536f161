using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Special KRL structure type "E3_AXIS" to define axis specific coordinates with superposition axes 
    /// </summary>
    public class E3Axis : Axis, IE3Axis, IAxis
    {
        /// <summary>
        /// The declaration and type info are built once per type and shared by every instance made
        /// with the parameterless constructor.
        /// </summary>
        private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.E3Axis);

        private static readonly IStructureTypeInfo DefaultTypeInfo =
            new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);

        /// <summary>
        /// Constructs a new instance of type <see cref="E3Axis"/>.
        /// Initialized with a default type info.
        /// </summary>
        public E3Axis() : this(DefaultTypeInfo)
        {
        }

        /// <summary>
        /// Constructs a new instance of type <see cref="E3Axis"/> using the specified type info.
        /// </summary>
        /// <param name="typeInfo">Provides access to all relevant type information.</param>
        public E3Axis(IStructureTypeInfo typeInfo)
            : base(typeInfo)
        {
        }

        /// <inheritdoc />
        public double? E1
        {
            // An unset E1 reads as null, so a missing superposition axis stays distinct from 0.0.
            get { return GetComponentValue("E1", () => default(double?)); }
            set { this["E1"] = value; }
        }

        /// <inheritdoc />
        public double? E2
        {
            get { return GetComponentValue("E2", () => default(double?)); }
            set { this["E2"] = value; }
        }

        /// <inheritdoc />
        public double? E3
        {
            get { return GetComponentValue("E3", () => default(double?)); }
            set { this["E3"] = value; }
        }

        /// <inheritdoc />
        protected override Structure CreateNew()
        {
            // Passing this instance's TypeInfo keeps a custom type info on the new instance
            // instead of reverting to the default.
            return new E3Axis(TypeInfo);
        }
    }
}
