namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
	using System;
	using System.Collections.Generic;
	using Syritia.ObjectStore;
	using BelneVel.Atoms;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.AtomsServices;
	using BelneVel.AtomsServicesInterfaces;
	using BelneVel.MadaConfiguration.FileGenerators;
	using BelneVel.ProjectAnalysis.Analyzers;
	using BelneVel.ProjectAnalysis.Contracts;
	using BelneVel.MadaConfiguration.WorkVisual.Properties;

	/// <summary>
	/// Analyzer to check if the root point of rob root is correctly positioned
	/// regarding the park position.
	/// </summary>
	public class RootPointRobRootAnalyzer : AnalyzerBase<IActiveDevice>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RootPointRobRootAnalyzer"/>
		/// </summary>
		/// <param name="objectStore">Object store to search in</param>
		/// <param name="atomsServices">provides cell, object store and other atom services</param>
		public RootPointRobRootAnalyzer(IObjectStore objectStore, IAtomsServices atomsServices)
		{
			this.ObjectStore = objectStore;
			this.AtomsServices = atomsServices;
		}

		/// <summary>
		/// Gets the object store
		/// </summary>
		public IObjectStore ObjectStore { get; private set; }

		/// <summary>
		/// Gets the <see cref="IAtomsServices"/>
		/// </summary>
		internal IAtomsServices AtomsServices { get; private set; }

		/// <summary>
		/// Gets the cell model.
		/// </summary>
		internal ICell TheCell => this.AtomsServices.TheCell;

		/// <summary>
		/// Analyzes the specified <see cref="IActiveDevice"/>.
		/// </summary>
		/// <param name="device">The <see cref="IActiveDevice"/>.</param>
		/// <returns>
		/// A <see cref="IEnumerable{T}" /> with found <see cref="AnalyzerResult" />s.
		/// </returns>
		public override IEnumerable<AnalyzerResult> Analyze(IActiveDevice device)
		{
			IKinematicMachine robot = device as IKinematicMachine;

			if ((robot == null) || (!robot.IsRobot))
			{
				yield break;
			}

			// Only a rob root kinematic that is a linear unit is checked.
			IKinematicMachine robRoot = RootPointRobRootValidator.GetRobRootKinematic(robot);

			if ((robRoot == null) || (!RootPointRobRootValidator.IsLinearUnit(robRoot)))
			{
				yield break;
			}

			// A plausible root point gives no result.
			if (new RootPointRobRootValidator(robot, this.ObjectStore).IsPlausible(robRoot))
			{
				yield break;
			}

			// The key uses the analyzer name and the robot, so each robot gets its own result.
			yield return
				AnalyzerResult.Warning(
					this,
					this.Name + "#ImplausibleRootPoints#" + robot.Name,
					Resources.RootPointOfRobRootNotPlausible,
					this.GetSolutions(robot, robRoot));
		}

		/// <summary>
		/// Gets the solutions for the setup issue.
		/// </summary>
		/// <param name="machine">Current robot.</param>
		/// <param name="robRoot">Current RobRoot kinematic.</param>
		/// <returns>An enumeration of solutions to the analyzer result.</returns>
		private IEnumerable<Solution> GetSolutions(IKinematicMachine machine, IKinematicMachine robRoot)
		{
			yield return
				new Solution(
					string.Format(Resources.RotateRobRootKinematic, robRoot.DisplayName),
					(o) =>
						{
							var t = (Tuple<IKinematicMachine, IKinematicMachine>)o;
							var m = t.Item1;
							var r = t.Item2;
							// Only B and C of the robot's first geometric state offset are copied
							// onto the rob root's offset, and the other components stay as they
							// are. The offset is written back inside a transaction.
							var robotOffset = m.GeometricStates[0].Offset;
							var robRootOffset = r.GeometricStates[0].Offset;
							robRootOffset.B = robotOffset.B;
							robRootOffset.C = robotOffset.C;
							using (var transaction = new OsTrans(r))
							{
								r.GeometricStates[0].Offset = robRootOffset;
								transaction.EndUpdate();
							}

							return true;
						},
					new Tuple<IKinematicMachine, IKinematicMachine>(machine, robRoot));
			yield return
				new Solution(
					string.Format(Resources.RotateRobot, machine.DisplayName),
					(o) =>
					{
						var t = (Tuple<IKinematicMachine, IKinematicMachine>)o;
						var m = t.Item1;
						var r = t.Item2;
						// This is the reverse of the first solution: the rob root's B and C are
						// copied onto the robot's first offset.
						var robotOffset = m.GeometricStates[0].Offset;
						var robRootOffset = r.GeometricStates[0].Offset;
						robotOffset.B = robRootOffset.B;
						robotOffset.C = robRootOffset.C;
						using (var transaction = new OsTrans(m))
						{
							m.GeometricStates[0].Offset = robotOffset;
							transaction.EndUpdate();
						}

						return true;
					},
					new Tuple<IKinematicMachine, IKinematicMachine>(machine, robRoot));
		}
	}
}
