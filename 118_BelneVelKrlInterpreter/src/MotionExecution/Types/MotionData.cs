using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Contains all motion relevant data.
	/// </summary>
	public class MotionData : IMotionData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MotionData"/> class.
		/// </summary>
		public MotionData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MotionData"/> class.
		/// </summary>
		/// <param name="memoryAccess">The memory access to get data from.</param>
		/// <param name="requester">The requester.</param>
		/// <exception cref="ArgumentNullException"><paramref name="memoryAccess" /> must not be null.</exception>
		public MotionData(IMemoryAccess memoryAccess, IRequester requester)
		{
			if (memoryAccess == null)
			{
				throw new ArgumentNullException(nameof(memoryAccess));
			}

			// The axis counts are read first because they size every per-axis array below.
			NumberOfAxes = memoryAccess.Get(@"$NUM_AX").GetValue<int>(requester);
			NumberOfExternalAxes = memoryAccess.Get(@"$EX_AX_NUM").GetValue<int>(requester);

			var load = memoryAccess.Get(@"$LOAD");
			// LoadData throws ArgumentNullException if a load variable holds no structure.
			Load = new LoadData(load.GetValue<IStructure>(requester));

			IMemoryValue loadA1 = memoryAccess.Get(@"$LOAD_A1");
			LoadA1 = new LoadData(loadA1.GetValue<IStructure>(requester));

			IMemoryValue loadA2 = memoryAccess.Get(@"$LOAD_A2");
			LoadA2 = new LoadData(loadA2.GetValue<IStructure>(requester));

			IMemoryValue loadA3 = memoryAccess.Get(@"$LOAD_A3");
			LoadA3 = new LoadData(loadA3.GetValue<IStructure>(requester));

			AdvanceValue = memoryAccess.Get(@"$ADVANCE").GetValue<int>(requester);

			var apo = memoryAccess.Get(@"$APO").GetValue<IStructure>(requester);
			Apo = apo.ConvertTo<Cont>();

			Filter = memoryAccess.Get(@"$FILTER").GetValue<int>(requester);

			var velAxis = memoryAccess.Get(@"$VEL_AXIS").GetValue<IArray>(requester);
			var accAxis = memoryAccess.Get(@"$ACC_AXIS").GetValue<IArray>(requester);
			var velExtAx = memoryAccess.Get(@"$VEL_EXTAX").GetValue<IArray>(requester);
			var accExtAx = memoryAccess.Get(@"$ACC_EXTAX").GetValue<IArray>(requester);

			// $JERK is read twice, here for its AX substructure and again further down for CP and
			// ORI.
			var jerk = memoryAccess.Get(@"$JERK").GetValue<IStructure>(requester).GetValue<IStructure>(@"AX");
			var gearJerk = memoryAccess.Get(@"$GEAR_JERK").GetValue<IArray>(requester);

			// Each array holds the robot axes first, followed by the external axes. With 6 axes
			// and 2 external axes, the arrays have 8 entries, and E1 sits at index 6.
			AxisVelocities = new double[NumberOfAxes + NumberOfExternalAxes];
			AxisAccelerations = new double[NumberOfAxes + NumberOfExternalAxes];
			AxisJerk = new double[NumberOfAxes + NumberOfExternalAxes];
			AxisGearJerk = new double[NumberOfAxes + NumberOfExternalAxes];

			for (int i = 0; i < NumberOfAxes; i++)
			{
				// The controller arrays are 1-based while these arrays are 0-based, so index i
				// reads element i + 1.
				AxisVelocities[i] = velAxis.GetValue<double>(i + 1);
				AxisAccelerations[i] = accAxis.GetValue<double>(i + 1);
				AxisJerk[i] = jerk.GetValue<double>($@"A{i + 1}");
				AxisGearJerk[i] = gearJerk.GetValue<double>(i + 1);
			}

			for (int i = 0; i < NumberOfExternalAxes; i++)
			{
				AxisVelocities[NumberOfAxes + i] = velExtAx.GetValue<double>(i + 1);
				AxisAccelerations[NumberOfAxes + i] = accExtAx.GetValue<double>(i + 1);
				// The jerk substructure names external axes E1, E2 and so on, counting from 1
				// again.
				AxisJerk[NumberOfAxes + i] = jerk.GetValue<double>($@"E{i + 1}");
				// $GEAR_JERK is one shared array, so external axes continue after the robot axes.
				// With 6 axes, E1 reads element 7.
				AxisGearJerk[NumberOfAxes + i] = gearJerk.GetValue<double>(NumberOfAxes + i + 1);
			}

			IMemoryValue acc = memoryAccess.Get(@"$ACC");
			IMemoryValue vel = memoryAccess.Get(@"$VEL");
			IMemoryValue jerkCart = memoryAccess.Get(@"$JERK");
			CartesianAcceleration = acc.GetValue<IStructure>(requester).GetValue<double>(@"CP");
			CartesianVelocity = vel.GetValue<IStructure>(requester).GetValue<double>(@"CP");

			var ipoMode = memoryAccess.Get(@"$IPO_MODE").GetValue<EnumValue>(requester);
			// The enum text is matched without case and without "#", so a value that cannot be
			// mapped throws InvalidOperationException while the motion data is read.
			IpoMode = GetInterpolationMode(ipoMode.StringValue);
			Ori1Acceleration = acc.GetValue<IStructure>(requester).GetValue<double>(@"ORI1");
			Ori1Velocity = vel.GetValue<IStructure>(requester).GetValue<double>(@"ORI1");
			Ori2Acceleration = acc.GetValue<IStructure>(requester).GetValue<double>(@"ORI2");
			Ori2Velocity = vel.GetValue<IStructure>(requester).GetValue<double>(@"ORI2");

			CartesianJerk = jerkCart.GetValue<IStructure>(requester).GetValue<double>(@"CP");
			OriJerk = jerkCart.GetValue<IStructure>(requester).GetValue<double>(@"ORI");
			var oriType = memoryAccess.Get(@"$ORI_TYPE").GetValue<EnumValue>(requester);
			OrientationType = GetOrientationType(oriType.StringValue);
			var circType = memoryAccess.Get(@"$CIRC_TYPE").GetValue<EnumValue>(requester);
			CircType = GetCircType(circType.StringValue);
			ExternalAxesToIgnore = memoryAccess.Get(@"$EX_AX_IGNORE").GetValue<int>(requester);
			var circMode = memoryAccess.Get(@"$CIRC_MODE").GetValue<IStructure>(requester);
		    // MotionSynchronization is not read from memory here and stays null.
		    CircMode = new CircMode(circMode);
		}

		/// <summary>
		/// Gets the status of collision monitoring.
		/// </summary>
		public int Filter { get; set; }

		/// <summary>
		/// Gets the advance run value.
		/// </summary>
		public int AdvanceValue { get; set; }

		/// <summary>
		/// Gets the load data.
		/// </summary>
		public ILoadData Load { get; set; }

		/// <summary>
		/// Gets the load data for axis A1.
		/// </summary>
		public ILoadData LoadA1 { get; set; }

		/// <summary>
		/// Gets the load data for axis A2.
		/// </summary>
		public ILoadData LoadA2 { get; set; }

		/// <summary>
		/// Gets the load data for axis A3.
		/// </summary>
		public ILoadData LoadA3 { get; set; }

		/// <summary>
		/// Gets the CONT data.
		/// </summary>
		public ICont Apo { get; set; }

		/// <summary>
		/// Gets the number of axes.
		/// </summary>
		public int NumberOfAxes { get; set; }

		/// <summary>
		/// Gets the number of external axes.
		/// </summary>
		public int NumberOfExternalAxes { get; set; }

		/// <summary>
		/// Gets the axis accelerations in °/s². External axis accelerations in mm/s², only in mm on linear axes.
		/// </summary>
		public double[] AxisAccelerations { get; set; }

		/// <summary>
		/// Gets the axis velocities in °/s. External axis velocities in mm/s, only in mm on linear axes.
		/// </summary>
		public double[] AxisVelocities { get; set; }

		/// <summary>
		/// Gets the axis jerk values in °/s³ for all axes.
		/// <remarks> For external axes in mm/s³ Values are only used when running on external linear axes. </remarks>
		/// </summary>
		public double[] AxisJerk { get; set; }

		/// <summary>
		/// Gets the axis gear jerk values. Unit is %/s³ for all axes and must be between 0 and 100.
		/// </summary>
		public double[] AxisGearJerk { get; set; }

		/// <summary>
		/// Gets the cartesian acceleration in m/s².
		/// </summary>
		public double CartesianAcceleration { get; set; }

		/// <summary>
		/// Gets the cartesian velocity in m/s.
		/// </summary>
		public double CartesianVelocity { get; set; }

		/// <summary>
		/// Gets the cartesian jerk in m/s³.
		/// </summary>
		public double CartesianJerk { get; set; }
		
        /// <summary>
        /// Gets the interpolation mode.
        /// </summary>
        public InterpolationMode IpoMode { get; set; }

		/// <summary>
		/// Gets the orientation acceleration in °/s² (accelerations return to PTP motion).
		/// <remarks>Rotation about axis 4 or around 1st special axis on floor and ceiling robots</remarks>
		/// </summary>
		public double Ori1Acceleration { get; set; }

		/// <summary>
		/// Gets the orientation velocity in °/s (accelerations return to PTP motion).
		/// <remarks>Rotation about axis 4 or around 1st special axis on floor and ceiling robots</remarks>
		/// </summary>
		public double Ori1Velocity { get; set; }

		/// <summary>
		/// Gets the orientation acceleration in °/s² (accelerations return to PTP motion).
		/// <remarks>Rotation about axis 6 or around 2nd special axis on floor and ceiling robots</remarks>
		/// </summary>
		public double Ori2Acceleration { get; set; }

		/// <summary>
		/// Gets the orientation velocity in °/s (accelerations return to PTP motion).
		/// <remarks>Rotation about axis 6 or around 2nd special axis on floor and ceiling robots</remarks>
		/// </summary>
		public double Ori2Velocity { get; set; }

		/// <summary>
		/// Gets the cartesian orientation jerk in °/s³ is only active with $PTP_ORI_VELOCITY = TRUE.
		/// </summary>
		public double OriJerk { get; set; }

		/// <summary>
		/// Gets the orientation type.
		/// </summary>
		public OrientationType OrientationType { get; set; }

		/// <summary>
		/// Gets the circular behavior.
		/// <remarks>The positions are interpolated in the base coordinate system as long as the internal motion currently being executed can be terminated.</remarks>
		/// </summary>
		public CircType CircType { get; set; }

        /// <summary>
        /// Gets the circular behavior.
        /// </summary>
        public CircMode CircMode { get; set; }

		/// <summary>
		/// Gets the motion synchronization.
		/// </summary>
		public IMotionSync MotionSynchronization { get; set; }

		/// <summary>
		/// Gets the external axes to ignore.
		/// </summary>
		public int ExternalAxesToIgnore { get; set; }

		private static InterpolationMode GetInterpolationMode(string krlInterpolationMode)
		{
			// TCP and TOOL both map to Tool interpolation.
			switch (krlInterpolationMode.ToUpperInvariant().Replace("#", string.Empty))
			{
				case "TCP":
					return InterpolationMode.Tool;
				case "TOOL":
					return InterpolationMode.Tool;
				case "BASE":
					return InterpolationMode.Base;
				default:
					throw new InvalidOperationException($@"Cannot match '{krlInterpolationMode}' to any known '{typeof(InterpolationMode).FullName}'.");
			}
		}

		internal static OrientationType GetOrientationType(string krlOrientationType)
		{
			// VAR maps to Variable. Any name not listed here throws instead of falling back to a
			// default.
			switch (krlOrientationType.ToUpperInvariant().Replace("#", string.Empty))
			{
				case "VAR":
					return OrientationType.Variable;
				case "CONSTANT":
					return OrientationType.Constant;
				case "JOINT":
					return OrientationType.Joint;
				case "IGNORE":
					return OrientationType.Ignore;
				default:
					throw new InvalidOperationException($@"Cannot match '{krlOrientationType}' to any known '{typeof(OrientationType).FullName}'.");
			}
		}

		internal static CircType GetCircType(string krlCircType)
		{
			// Only PATH and BASE are accepted.
			switch (krlCircType.ToUpperInvariant().Replace("#", string.Empty))
			{
				case "PATH":
					return CircType.Path;
				case "BASE":
					return CircType.Base;
				default:
					throw new InvalidOperationException($@"Cannot match '{krlCircType}' to any known '{typeof(CircType).FullName}'.");
			}
		}
	}
}
