using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Defines load data for a E6 kinematic.
	/// </summary>
	public class LoadData : Structure, ILoadData
	{
		private static readonly HashSet<string> ComponentNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
		{
			@"M", // Mass of load
			@"CM", // Mass point of the load
			@"J" // Inertia around mass point
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadData"/> class.
		/// </summary>
		public LoadData()
		{
			// This fixes the component set to M, CM and J before freezing, the same pattern as in
			// Inertia.
			foreach (string componentName in ComponentNames)
			{
				Add(componentName, null);
			}

			Freeze();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadData"/> class.
		/// </summary>
		/// <param name="load">The load.</param>
		/// <exception cref="ArgumentNullException"><paramref name="load" /> must not be null.</exception>
		public LoadData(IStructure load)
			: this()
		{
			if (load == null)
			{
				throw new ArgumentNullException(nameof(load));
			}

			// GetValue<double> is used here, unlike the nullable property, so M is always set
			// after this constructor.
			M = load.GetValue<double>(@"M");

            // CM and J stay null when the source load has no such structure. Otherwise each is
            // converted into this module's Frame and Inertia types.
            var cm = load.GetValue<IStructure>(@"CM");
		    if (cm != null)
		    {
		        Cm = cm.ConvertTo<Frame>();
		    }

            var j = load.GetValue<IStructure>(@"J");
		    if (j != null)
		    {
		        J = j.ConvertTo<Inertia>();
		    }
		}

		/// <summary>
		/// Gets the mass of load.
		/// </summary>
		public double? M
		{
			get
			{
				return GetComponentValue<double?>(@"M", () => null);
			}
			set
			{
				SetComponentValue(@"M", value);
			}
		}

		/// <summary>
		/// Gets the mass point of the load
		/// </summary>
		public IFrame Cm
		{
			get
			{
				return GetComponentValue<IFrame>(@"CM", () => null);
			}
			set
			{
				SetComponentValue(@"CM", value);
			}
		}
		
		/// <summary>
		/// Gets the inertia around mass point.
		/// </summary>
		public IInertia J
		{
			get
			{
				return GetComponentValue<IInertia>(@"J", () => null);
			}
			set
			{
				SetComponentValue(@"J", value);
			}
		}

		/// <summary>
		/// Creates a new empty instance based of the current one.
		/// </summary>
		/// <returns>A new instance.</returns>
		protected override Structure CreateNew()
		{
			return new LoadData();
		}
	}
}
