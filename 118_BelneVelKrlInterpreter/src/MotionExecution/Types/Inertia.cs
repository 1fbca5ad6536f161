using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Defines a sys inertia in XYZ space.
	/// </summary>
	public class Inertia : Structure, IInertia
	{
		private static readonly HashSet<string> ComponentNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
		{
			@"X", // Moment of inertia around X axis [kgm^2]
			@"Y", // Moment of inertia around Y axis [kgm^2]
			@"Z" // Moment of inertia around Z axis [kgm^2]
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="Inertia"/> class.
		/// </summary>
		public Inertia()
		{
			// Every component starts as null, and then the structure is frozen. After Freeze the
			// set of components is fixed, while the values can still be assigned through the
			// properties.
			foreach (string componentName in ComponentNames)
			{
				Add(componentName, null);
			}

			Freeze();
		}

		/// <summary>
		/// Gets the moment of inertia around X axis in kgm^2
		/// </summary>
		public double? X
		{
			get
			{
				return GetComponentValue<double?>(@"X", () => null);
			}
			set
			{
				SetComponentValue(@"X", value);
			}
		}

		/// <summary>
		/// Gets the moment of inertia around Y axis in kgm^2
		/// </summary>
		public double? Y
		{
			get
			{
				return GetComponentValue<double?>(@"Y", () => null);
			}
			set
			{
				SetComponentValue(@"Y", value);
			}
		}

		/// <summary>
		/// Gets the moment of inertia around Z axis in kgm^2
		/// </summary>
		public double? Z
		{
			get
			{
				return GetComponentValue<double?>(@"Z", () => null);
			}
			set
			{
				SetComponentValue(@"Z", value);
			}
		}

		/// <summary>
		/// Creates a new empty instance based of the current one.
		/// </summary>
		/// <returns>A new instance.</returns>
		protected override Structure CreateNew()
		{
			// This yields a fresh, unset instance, with no values copied from this one.
			return new Inertia();
		}
	}
}
