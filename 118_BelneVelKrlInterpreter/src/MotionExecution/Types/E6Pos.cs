/*
 * Represents the E6_POS structure: a Cartesian position X, Y, Z, A, B, C with integer S and T,
 * plus six real extra-axis values E1 to E6. The public constructors create a 14-entry component
 * table and hand it up through E3Pos to Pos, so the 11-entry table that E3Pos would build is never
 * created for this type. E4 to E6 are read and written here, while the other components are
 * reached through the base classes.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Special KRL structure type "E6_POS" to define pathspecific coordinates 
    /// </summary>
    public class E6Pos : E3Pos, IE6Pos
    {
        private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.E6Pos);

        /// <summary>
        /// Static fields initialize in textual order, so DefaultDeclaration is already set when
        /// this line runs. If this field came before it, the constructor would receive null.
        /// </summary>
        private static readonly IStructureTypeInfo DefaultTypeInfo =
            new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);

        /// <summary>
        /// Constructs a new instance of type <see cref="E6Pos"/>.
        /// Initialized with a default type info.
        /// </summary>
        public E6Pos() : this(DefaultTypeInfo)
        {
        }

        /// <summary>
        /// Constructs a new instance of type <see cref="E6Pos"/> using the specified type info.
        /// </summary>
        /// <param name="typeInfo">Provides access to all relevant type information.</param>
        public E6Pos(IStructureTypeInfo typeInfo)
            : this(typeInfo, CreateNewE6PosComponentValues())
        {
        }

        /// <summary>
        /// Passing the table straight to the base constructor is what lets this type supply its own
        /// layout in place of the one E3Pos would create.
        /// </summary>
        internal E6Pos(IStructureTypeInfo typeInfo, IDictionary<string, IStructureComponentValue> components)
            : base(typeInfo, components)
        {
        }

        /// <inheritdoc />
        public double? E4
        {
            // The fallback delegate gives default(double?), so an unset component reads as null.
            get { return GetComponentValue("E4", () => default(double?)); }
            set { SetComponentValue("E4", value); }
        }

        /// <inheritdoc />
        public double? E5
        {
            get { return GetComponentValue("E5", () => default(double?)); }
            set { SetComponentValue("E5", value); }
        }

        /// <inheritdoc />
        public double? E6
        {
            get { return GetComponentValue("E6", () => default(double?)); }
            set { SetComponentValue("E6", value); }
        }

        /// <inheritdoc />
        protected override Structure CreateNew()
        {
            // The new instance reuses this instance's TypeInfo rather than DefaultTypeInfo, so a
            // custom type info carries over to the copy.
            return new E6Pos(TypeInfo);
        }

        private static IDictionary<string, IStructureComponentValue> CreateNewE6PosComponentValues()
        {
            // Keys compare case-insensitively, so e4 and E4 reach the same entry. The capacity of
            // 14 equals the number of entries. S and T are integer components, and all the others
            // are real.
            return new Dictionary<string, IStructureComponentValue>(14, StringComparer.InvariantCultureIgnoreCase)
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
                {"E4", new StructureRealComponentValue("E4")},
                {"E5", new StructureRealComponentValue("E5")},
                {"E6", new StructureRealComponentValue("E6")},
            };
        }
    }
}
