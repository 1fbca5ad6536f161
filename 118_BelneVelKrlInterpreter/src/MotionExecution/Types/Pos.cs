using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Defines a position in the cartesian space.
	/// </summary>
	public class Pos : Frame, IPos
	{
		/// <summary>
		/// Pos keeps its own type information, separate from Frame's, so a Pos carries the POS
		/// declaration, which adds S and T.
		/// </summary>
		private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.Pos, null);

		private static readonly IStructureTypeInfo DefaultTypeInfo = new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);
        
		/// <summary>
		/// Initializes a new instance of the <see cref="Pos"/> class.
		/// </summary>
		public Pos()
			: this(DefaultTypeInfo)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Pos"/> class.
		/// </summary>
		/// <param name="typeInfo">The type information.</param>
		public Pos(IStructureTypeInfo typeInfo)
			: base(typeInfo, CreateNewPosComponentValues())
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Pos"/> class.
        /// </summary>
        /// <param name="typeInfo">The type information.</param>
        /// <param name="components">The components.</param>
        internal Pos(IStructureTypeInfo typeInfo, IDictionary<string, IStructureComponentValue> components)
            : base(typeInfo, components)
		{
		}
        
		/// <summary>
		/// Gets the status of motion
		/// </summary>
		public int? S
		{
			get
			{
				return GetComponentValue<int?>(@"S", () => null);
			}
			set
			{
				SetComponentValue(@"S", value);
			}
		}

		/// <summary>
		/// Gets the motion synchronization.
		/// </summary>
		public int? T
		{
			get
			{
				return GetComponentValue<int?>(@"T", () => null);
			}
			set
			{
				SetComponentValue(@"T", value);
			}
		}

		/// <summary>
		/// Creates a new empty instance based of the current one.
		/// </summary>
		/// <returns>A new instance.</returns>
		protected override Structure CreateNew()
		{
			// Passing the current TypeInfo keeps a Pos made from a custom declaration on that
			// declaration, whereas Frame.CreateNew always uses the default.
			return new Pos(TypeInfo);
		}

		/// <summary>
		/// The six frame components are repeated here along with S and T. Their names must stay in
		/// line with Frame.GetFrameComponentNames so the multiplication check finds them.
		/// </summary>
		private static IDictionary<string, IStructureComponentValue> CreateNewPosComponentValues()
		{
			return new Dictionary<string, IStructureComponentValue>(8, StringComparer.InvariantCultureIgnoreCase)
			{
				{ "X", new Memory.StructureRealComponentValue("X") },
				{ "Y", new Memory.StructureRealComponentValue("Y") },
				{ "Z", new Memory.StructureRealComponentValue("Z") },
				{ "A", new Memory.StructureRealComponentValue("A") },
				{ "B", new Memory.StructureRealComponentValue("B") },
				{ "C", new Memory.StructureRealComponentValue("C") },
				{ "S", new Memory.StructureIntComponentValue("S") },
				{ "T", new Memory.StructureIntComponentValue("T") }
			};
		}
	}
}
