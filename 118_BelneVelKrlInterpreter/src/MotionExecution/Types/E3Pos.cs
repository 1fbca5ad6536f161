using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Special KRL structure type "E3_POS" to define pathspecific coordinates with superposition axes
    /// </summary>
    public class E3Pos : Pos, IE3Pos
    {
        /// <summary>
        /// The declaration and type info are built once and shared by every default-constructed
        /// E3Pos.
        /// </summary>
        private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.E3Pos);

        private static readonly IStructureTypeInfo DefaultTypeInfo =
            new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);

        /// <summary>
        /// Constructs a new instance of type <see cref="E3Pos"/>.
        /// Initialized with a default type info.
        /// </summary>
        public E3Pos() : this(DefaultTypeInfo)
        {
        }

        /// <summary>
        /// Constructs a new instance of type <see cref="E3Pos"/> using the specified type info.
        /// </summary>
        /// <param name="typeInfo">Provides access to all relevant type information.</param>
        public E3Pos(IStructureTypeInfo typeInfo)
            : this(typeInfo, CreateNewE3PosComponentValues())
        {
        }

        /// <summary>
        /// This lets a subclass supply a wider component set. E6Pos uses it to add E4 to E6 without
        /// going through CreateNewE3PosComponentValues.
        /// </summary>
        internal E3Pos(IStructureTypeInfo typeInfo, IDictionary<string, IStructureComponentValue> components)
            : base(typeInfo, components)
        {
        }

        /// <inheritdoc />
        public double? E1
        {
            get { return GetComponentValue("E1", () => default(double?)); }
            set { SetComponentValue("E1", value); }
        }

        /// <inheritdoc />
        public double? E2
        {
            get { return GetComponentValue("E2", () => default(double?)); }
            set { SetComponentValue("E2", value); }
        }

        /// <inheritdoc />
        public double? E3
        {
            get { return GetComponentValue("E3", () => default(double?)); }
            set { SetComponentValue("E3", value); }
        }

        /// <inheritdoc />
        protected override Structure CreateNew()
        {
            // Passing this instance's TypeInfo keeps a custom type info on the new instance.
            return new E3Pos(TypeInfo);
        }

        /// <summary>
        /// Each call builds a new dictionary, so two instances never share component objects. Keys
        /// ignore case, so "x" and "X" address the same component.
        /// </summary>
        private static IDictionary<string, IStructureComponentValue> CreateNewE3PosComponentValues()
        {
            // There are 11 entries: six reals X, Y, Z, A, B, C, two ints S and T, and three reals
            // E1 to E3. The capacity matches that count.
            return new Dictionary<string, IStructureComponentValue>(11, StringComparer.InvariantCultureIgnoreCase)
            {
                {"X", new StructureRealComponentValue("X")},
                {"Y", new StructureRealComponentValue("Y")},
                {"Z", new StructureRealComponentValue("Z")},
                {"A", new StructureRealComponentValue("A")},
                {"B", new StructureRealComponentValue("B")},
                {"C", new StructureRealComponentValue("C")},
                {"S", new StructureIntComponentValue("S")},
                {"T", new StructureIntComponentValue("T")},
                {"E1", new StructureRealComponentValue("E1")},
                {"E2", new StructureRealComponentValue("E2")},
                {"E3", new StructureRealComponentValue("E3")},
            };
        }
    }
}
