/*
 * Plans collision-free joint motions between recorded snapshots of every kinematic structure in
 * the scene, and can play the results back. Callers record snapshots with AddViaPositionSnapShot
 * or AddViaPositionJoints, or restore them by deserializing, and then call StartPlanning.
 * StartPlanning plans from each snapshot to the next, optionally simplifies the paths, re-checks
 * them for collisions by interpolation and collects the joint values in PlannedPositions.
 * Snapshots are kept as one flat list of joint entries grouped by PositionIndex, with rotational
 * values in degrees, while the planning library works in radians. Joints flagged as fixed are
 * pinned during planning by temporarily narrowing their position limits.
 */
using Caliburn.Micro;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.kLibModules.Utilities;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.Extensions;
using TelveVo.Create3D;
using LANDALIA.klib.kcore;
using LANDALIA.klib.kkin;
using LANDALIA.klib.kplan;
using LANDALIA.klib.kdist;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using LANDALIA.klib.kdisplay;

namespace UX.LanviTix.ProcessLayer.kLibModules.Planner
{
	[Export(typeof(IKLibPlanner))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	internal class KLibPlanner : IKLibPlanner, IDisposable
	{
		private readonly IApplication _application;
		private readonly IKLibDistanceCalculatorManager _distCalcManager;
		private readonly IMessageService _messageService;
		private readonly IKLibScene _scene;
		private Display _displayOnCollision;
		/// <summary>
		/// Flat list of joint entries in which all entries of one snapshot share a PositionIndex;
		/// AddViaPositionSnapShot records one entry per joint of every scene structure, in scene
		/// order.
		/// </summary>
		private IList<IKLibPlannerJoint> _viaPositions;
		public IList<IKLibPlannerJoint> ViaPositions { get => _viaPositions; }
		public IList<IKLibPlannerJoint> PlannedPositions { get => _plannedPositions; }

		[ImportingConstructor]
		protected KLibPlanner([Import] IApplication application, [Import] IMessageService messageService, [Import] IKLibDistanceCalculatorManager distanceCalculatorManager, [Import] IKLibScene scene)
		{
			_application = application;
			_messageService = messageService;
			_distCalcManager = distanceCalculatorManager;
			_viaPositions = new List<IKLibPlannerJoint>();
			_scene = scene;
		}

		public void StartPlanning(SettingsUi.IKLibPlannerSettings settings, Action<IList<IKLibPlannerJoint>> plannedPositionIsShown = null)
		{
			// At least two distinct snapshot indices are needed, because each planning query runs
			// from one entry of this list to the next.
			var positionList = _viaPositions.Select(x => x.PositionIndex).ToHashSet<int>().ToList();
			if (positionList.Count < 2)
			{
				_messageService.AppendMessage("KLibPlanner: Planning could not start. Call AddViaPositionSnapShot at least two times before calling StartPlanning.", MessageLevel.Information);
				return;
			}

			// Runs before any planner is built so that fixed joints are already pinned;
			// RestoreJointPosLimits puts the returned original limits back at the end.
			var jointList = SetPosLimitsToConstantIfJointIsFixed();
			OMPLAdapter.initOmplLogging();
			// A seed of 0 is replaced by a fresh random number, and any other value is passed
			// through unchanged.
			OMPLAdapter.setSeed(settings.SeedValue == 0 ? KLibUtilities.GenerateSecureRandomNumberUint() : settings.SeedValue);
			var ps = new PlanSettings
			{
				discreteResolution = 0.01,
				doContinuousMotionChecks = false,
				timeLimit = settings.TimeLimit,
				singleStep = settings.SingleStep,
				doPostPlanningContinuousMotionCheck = false
			};

			_plannedPositions = new List<IKLibPlannerJoint>();
			for (int positionCounter = 0; positionCounter < positionList.Count - 1; positionCounter++)
			{
				// Snapshot values are in degrees for rotational joints, so they are converted to
				// radians here, while prismatic values pass through unchanged.
				var start = _viaPositions.Where(x => x.PositionIndex == positionList[positionCounter]).Select(x => x.JointType == JointType.eRotational ? x.JointValue * kcore.DEG2RAD : x.JointValue).ToList().ToKLibConfig();
				var goal = _viaPositions.Where(x => x.PositionIndex == positionList[positionCounter + 1]).Select(x => x.JointType == JointType.eRotational ? x.JointValue * kcore.DEG2RAD : x.JointValue).ToList().ToKLibConfig();

				// A new constraint, new validators and a new planner are built for every segment,
				// all over the current scene structures and the shared distance calculator.
				var collConstraint = CollisionConstraint.createRef(IoC.Get<IKLibScene>().Scene.getKinematicsStructures(), _distCalcManager.CalculatorForAll);
				var stateValidator = ConstraintStateValidator.createRef(collConstraint);
				var motionValidator = ConstraintMotionValidator.createRef(collConstraint);
				var planner = GeometricOMPLAdapter.createRef(IoC.Get<IKLibScene>().Scene.getKinematicsStructures(), stateValidator, motionValidator, (uint)settings.PlannerMode);
				planner.setStartConfig(start);
				planner.addGoalConfig(goal);
				var path = new PathVector();

				// The check below also accepts PRC_TIME_LIMIT_EXCEEDED, so whatever paths the
				// planner returned when time ran out are used as well; an empty path vector adds
				// nothing.
				var resultCode = (PlannerBase.PLANNER_RESULT_CODE)planner.plan(path, ps);
				_messageService.AppendMessage($"{nameof(KLibPlanner)}: Planning for via positions {positionCounter} and {positionCounter + 1} finished with result code {resultCode}.", MessageLevel.Information);
				if ((resultCode == PlannerBase.PLANNER_RESULT_CODE.PRC_SUCCESS) || (resultCode == PlannerBase.PLANNER_RESULT_CODE.PRC_TIME_LIMIT_EXCEEDED))
				{
					// Snapshot 0 is the template that maps each config back to a component ID,
					// joint index and joint type.
					var referenceGroup = _viaPositions.Where(x => x.PositionIndex == 0).ToList();
					for (int i = 0; i < path.Count; i++)
					{
						var currentPath = settings.PathSmoothing ? GetSimplifiedPath(planner, path[i]) : path[i];
						var jointValues = currentPath.ToJointValues(referenceGroup);
						// SolutionIndex records which of the returned paths an entry came from.
						jointValues.ForEach(x => x.SolutionIndex = i);
						// The re-check only reports a collision; the entries are added either way.
						CheckPositionsCollisionFree(currentPath, ps.discreteResolution, settings.ShowDisplayAndMessageBoxOnCollision);
						_plannedPositions.AddRange(jointValues);
					}
				}
			}
			if (plannedPositionIsShown != null)
			{
				SetJointsForPlannedPosition(PlannedPositions.ToList(), plannedPositionIsShown);
			}
			// Reached only after all segments are planned, so pinned joints get their saved limits
			// back.
			RestoreJointPosLimits(jointList);
		}
		/// <summary>
		/// Frees joints that moved between snapshots. For each pair of consecutive snapshots it
		/// compares entries one by one through JointPosition, which combines the rounded absolute
		/// transform and the joint value. When an entry differs and is still fixed, every entry of
		/// the same component in all snapshots is unfixed, so one moving joint frees the whole
		/// component. Entries are matched by list position, so consecutive snapshots are expected
		/// to hold the same joints in the same order.
		/// </summary>
		private void SetJointsToUnfixedIfPositionHasChanged()
		{

			if (_viaPositions.Count == 0)
			{
				return;
			}

			var positionList = _viaPositions.Select(x => x.PositionIndex).ToHashSet<int>().ToList();
			for (int positionCounter = 0; positionCounter < positionList.Count - 1; positionCounter++)
			{
				var prePositions = _viaPositions.Where(x => x.PositionIndex == positionList[positionCounter]).ToList();
				var curPositions = _viaPositions.Where(x => x.PositionIndex == positionList[positionCounter + 1]).ToList();
				for (int i = 0; i < prePositions.Count; i++)
				{
					if (prePositions[i].JointPosition != curPositions[i].JointPosition)
					{
						if (curPositions[i].IsFixed)
						{
							_viaPositions.Where(x => x.JointComponentID == prePositions[i].JointComponentID).ForEach(x => x.IsFixed = false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records a snapshot of the current scene, then overrides the listed joints in that new
		/// snapshot with the given values and metadata and marks them as movable. Joints are
		/// matched by component ID and joint index, and listed joints with no match are ignored.
		/// Values are stored as given, so rotational values must be in degrees like the rest of the
		/// snapshot.
		/// </summary>
		public void AddViaPositionJoints(IList<IKLibPlannerJoint> joints)
		{
			// Without a distance calculator nothing is recorded, the same as in
			// AddViaPositionSnapShot.
			if (_distCalcManager.CalculatorForAll == null)
			{
				return;
			}
			AddViaPositionSnapShot();
			// The last entry carries the index of the snapshot just added.
			var positionCounter = _viaPositions.Select(x => x.PositionIndex).Last();
			foreach (var joint in joints)
			{
				_viaPositions.Where(x => x.JointIndex == joint.JointIndex
				&& x.JointComponentID == joint.JointComponentID
				&& x.PositionIndex == positionCounter)
				.ForEach(x =>
				{
					x.JointValue = joint.JointValue;
					x.IsFixed = false;
					x.MetaData = joint.MetaData;
				});
			}
		}

		/// <summary>
		/// Appends one snapshot holding every joint of every kinematic structure in the scene. Each
		/// world component is found by matching its root node ID to the structure's base name, and
		/// First throws if no component matches. Entries start as fixed, and
		/// SetJointsToUnfixedIfPositionHasChanged then frees those that moved since the previous
		/// snapshot.
		/// </summary>
		public void AddViaPositionSnapShot()
		{
			if (_distCalcManager.CalculatorForAll == null)
			{
				return;
			}

			if (_viaPositions.Count > 0)
			{
				// Stored snapshots are dropped first if the scene's structures no longer match the
				// last snapshot.
				ClearViaPositionsIfCollisionDetectorChanged();
			}

			var positions = new List<IKLibPlannerJoint>();
			foreach (var kinematics in _scene.Scene.getKinematicsStructures())
			{
				var component = _application.World.Components.First(x => x.RootNode.ToGNodeID() == kinematics.getBase().getID().getName());
				for (int j = 0; j < kinematics.getJoints().Count; j++)
				{
					var joint = kinematics.getJoints()[j];
					var position = new KLibPlannerJoint();

					position.JointComponentID = component.RootNode.ToGNodeID();
					// Rotational values are stored in degrees; the JointPosition fingerprint below
					// uses the raw library value rounded to 3 decimals.
					position.JointValue = joint.getUnit() == JointUnit.eRotational ? joint.getValue() * kcore.RAD2DEG : joint.getValue();
					position.JointType = joint.getUnit() == JointUnit.eRotational ? JointType.eRotational : JointType.ePrismatic;
					position.JointIndex = j;
					// For example, a joint value of 1.23456 makes the fingerprint end in ",1.235";
					// the unfix pass compares this string.
					position.JointPosition = joint.getGeometricNode().getAbsTransform().ToStringRounded(3) + ',' + Math.Round(joint.getValue(), 3).ToString();
					// Computed before any new entry is added, so every joint of this snapshot gets
					// the same index: one above the previous snapshot, or 0 for the first.
					position.PositionIndex = _viaPositions.Count > 0 ? _viaPositions.Last().PositionIndex + 1 : 0;
					position.IsFixed = true;
					positions.Add(position);
				}
			}
			// Entries are appended only after the loop so that the index computed above stays the
			// same for the whole snapshot.
			foreach (var position in positions)
			{
				_viaPositions.Add(position);
			}
			SetJointsToUnfixedIfPositionHasChanged();
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Replaces all snapshots with entries parsed from the format that
		/// SerializePlannerPositionSnapShots writes. IsFixed and MetaData are not part of that
		/// format, so restored entries are all unfixed and have empty metadata. An empty string
		/// leaves the current snapshots untouched, and the numeric parses use the current culture
		/// and throw on malformed fields.
		/// </summary>
		public void DeserializePlannerPositionSnapShots(string serializedKLibPlannerJoints)
		{
			var serializedJoints = serializedKLibPlannerJoints.Split(';');
			var jointsDes = new List<IKLibPlannerJoint>();

			if (serializedKLibPlannerJoints.Length == 0)
			{
				return;
			}

			foreach (var serializedStr in serializedJoints)
			{
				// The trailing ';' leaves an empty last element, which is skipped here.
				if (serializedStr.Length == 0)
				{
					continue;
				}
				var properites = serializedStr.Split('&');

				var tempVal = new KLibPlannerJoint
				{
					JointComponentID = properites[0],
					JointIndex = int.Parse(properites[1]),
					JointPosition = properites[2],
					JointType = (JointType)Enum.Parse(typeof(JointType), properites[3]),
					JointValue = double.Parse(properites[4]),
					PositionIndex = int.Parse(properites[5]),
				};
				jointsDes.Add(tempVal);
			}
			_viaPositions = jointsDes;
		}

		/// <summary>
		/// Writes each entry as six '&amp;'-separated fields (component ID, joint index,
		/// JointPosition, joint type name, value, snapshot index), each record ending in ';'.
		/// </summary>
		public string SerializePlannerPositionSnapShots()
		{
			var serializedJoints = "";
			foreach (var viaPosition in _viaPositions)
			{
				serializedJoints += string.Join("&", viaPosition.JointComponentID, viaPosition.JointIndex, viaPosition.JointPosition, viaPosition.JointType, viaPosition.JointValue, viaPosition.PositionIndex) + ';';
			}
			return serializedJoints;
		}

		public void ClearPlannerPositionSnapShots()
		{
			_viaPositions.Clear();
		}

		#region privateMethods
		/// <summary>
		/// Only records that disposal happened; nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue1)
			{
				disposedValue1 = true;
			}
		}

		/// <summary>
		/// Re-checks a planned path by stepping through each segment between consecutive via points
		/// with linear interpolation and asking the shared distance calculator for a collision at
		/// every step. With a step of 0.01, each segment is sampled at about 100 fractions starting
		/// at 0, and the end of a segment is covered as the start of the next. The scene's joint
		/// values are saved first and written back after a check that finds no collision.
		/// </summary>
		private void CheckPositionsCollisionFree(Path path, double relativeJointStepSize, bool showDisplayOnCollision)
		{
			var initialPosition = new List<double>();
			foreach (var kinematics in _scene.Scene.getKinematicsStructures())
			{
				foreach (var joint in kinematics.getJoints())
				{
					initialPosition.Add(joint.getValue());
				}
			}

			for (uint i = 0; i < path.getNumViaPoints() - 1; i++)
			{
				var currentConfig = path.getConfigForVia(i);
				var nextConfig = path.getConfigForVia(i + 1);
				for (double j = 0; j < 1; j += relativeJointStepSize)
				{
					SetRelativeJointValues(currentConfig, nextConfig, j);
					if (_distCalcManager.CalculatorForAll.determineCollisionState())
					{
						// Checking stops at the first collision found.
						InformUserThatPlannedPathIsInCollision(relativeJointStepSize, showDisplayOnCollision);
						return;
					}
				}
			}
			var jointCounter = 0;
			foreach (var kinematics in _scene.Scene.getKinematicsStructures())
			{
				foreach (var joint in kinematics.getJoints())
				{
					joint.setValue(initialPosition[jointCounter++]);
				}
			}
		}

		/// <summary>
		/// Compares the base names of the scene's structures, in order, with the distinct component
		/// IDs of the last snapshot, in recorded order. Any change in the set or its order clears
		/// all snapshots, and so does a structure without joints, because it leaves no entries.
		/// </summary>
		private void ClearViaPositionsIfCollisionDetectorChanged()
		{
			var sceneComponents = _scene.Scene.getKinematicsStructures().Select(x => x.getBase().getID().getName()).ToList();
			var viaComponents = _viaPositions.Where(x => x.PositionIndex == _viaPositions.Last().PositionIndex).Select(x => x.JointComponentID).ToHashSet<string>().ToList();
			if (!sceneComponents.SequenceEqual(viaComponents))
			{
				_messageService.AppendMessage("KLibPlanner: The kinematics in the collision lists have changed, therefore the via positions are cleared.", MessageLevel.Information);
				_viaPositions.Clear();
			}
		}

		/// <summary>
		/// Shortens the path using the planner's space information and returns the original path if
		/// simplification fails. The cost, elapsed time and result code are copied over so that the
		/// simplified path reports the planner's values.
		/// </summary>
		private Path GetSimplifiedPath(GeometricOMPLAdapter planner, Path path)
		{
			var pathSimplifier = PathSimplifier.createRef(planner.getSpaceInformation());
			var simplifiedPath = Path.createRef();
			if (!pathSimplifier.simplifyMax(path, simplifiedPath))
			{
				_messageService.AppendMessage("KLibPlanner: Planned path could not be simplified, normal path added instead.", MessageLevel.Information);
				return path;
			}
			simplifiedPath.costValue = path.costValue;
			simplifiedPath.elapsedTime = path.elapsedTime;
			simplifiedPath.resultCode = path.resultCode;
			return simplifiedPath;
		}

		/// <summary>
		/// When showDisplayOnCollision is set, the scene is shown in a new display, which is held
		/// in a field, together with a message box; otherwise the message goes only to the message
		/// service.
		/// </summary>
		private void InformUserThatPlannedPathIsInCollision(double relativeJointStepSize, bool showDisplayOnCollision)
		{
			var message = $"{nameof(KLibPlanner)}: Post collision check of KLibPlanner planned path failed with relative joint step size of {relativeJointStepSize}%.";
			if (showDisplayOnCollision)
			{
				_displayOnCollision = Display.createRef();
				_displayOnCollision.display(_scene.Scene.getRoot());
				VcMessageBox.Show(message, true);
				return;
			}
			_messageService.AppendMessage(message, MessageLevel.Information);
		}

		/// <summary>
		/// Each tuple holds the component ID, the joint index and the limits saved by
		/// SetPosLimitsToConstantIfJointIsFixed.
		/// </summary>
		private void RestoreJointPosLimits(IList<(string, int, RealInterval)> posLimits)
		{
			foreach (var posLimit in posLimits)
			{
				_scene.Scene.getKinematicsStructures().First(x => x.getBase().getID().getName() == posLimit.Item1).getJoints()[posLimit.Item2].setPosLimits(posLimit.Item3);
			}
		}

		/// <summary>
		/// For each distinct snapshot index among the planned entries, writes the joint values into
		/// the owning robots' controllers, refreshes the scene and then hands that position's
		/// entries to the callback, so the callback sees the scene already in that pose.
		/// </summary>
		private void SetJointsForPlannedPosition(List<IKLibPlannerJoint> plannedPositions, Action<IList<IKLibPlannerJoint>> plannenPositionIsShown)
		{
			foreach (var positionIndex in plannedPositions.Select(x => x.PositionIndex).ToHashSet<int>().ToList())
			{
				var position = plannedPositions.Where(x => x.PositionIndex == positionIndex).ToList();

				foreach (var plannedPositionJoint in position)
				{
					var ownerRobot = _application.World.Components.First(x => x.RootNode.ToGNodeID() == plannedPositionJoint.JointComponentID).GetRobot();
					ownerRobot.Controller.Joints[plannedPositionJoint.JointIndex].Value = plannedPositionJoint.JointValue;
				}

				IoC.Get<IKLibScene>().Listener.UpdateScene();
				if (plannenPositionIsShown != null)
				{
					plannenPositionIsShown(position);
				}
			}
		}

		/// <summary>
		/// Pins each joint marked fixed in snapshot 0 by narrowing its limits to ±1e-6 around its
		/// snapshot value in radians, and returns the original limits. For example, a fixed
		/// rotational joint at 90° gets limits of about 1.570795 to 1.570797. Only snapshot 0 is
		/// checked, which is enough because the unfix pass clears the flag in every snapshot of a
		/// component that moved.
		/// </summary>
		private IList<(string, int, RealInterval)> SetPosLimitsToConstantIfJointIsFixed()
		{
			var jointPos = new List<(string, int, RealInterval)>();
			var positionJoints = _viaPositions.Where(x => x.PositionIndex == 0).ToList();

			foreach (var referenceJoint in positionJoints)
			{
				if (referenceJoint.IsFixed)
				{
					var joint = _scene.Scene.getKinematicsStructures().First(x => x.getBase().getID().getName() == referenceJoint.JointComponentID).getJoints()[referenceJoint.JointIndex];
					jointPos.Add((referenceJoint.JointComponentID, referenceJoint.JointIndex, joint.getPosLimits()));
					var value = referenceJoint.JointType == JointType.eRotational ? referenceJoint.JointValue * kcore.DEG2RAD : referenceJoint.JointValue;
					joint.setPosLimits(RealInterval.hull(value - 0.000001, value + 0.000001));
				}
			}
			return jointPos;
		}

		/// <summary>
		/// Sets every scene joint to current + relativeStepWidth × (next − current), since sign ×
		/// difference equals next − current. For example, going from 0.2 to 0.6 at 0.25 gives 0.3.
		/// Config entries are indexed by the running joint count over all structures, the same
		/// order this class uses elsewhere.
		/// </summary>
		private void SetRelativeJointValues(Config currentConfig, Config nextConfig, double relativeStepWidth)
		{
			var jointCounter = 0;
			foreach (var kinematics in _scene.Scene.getKinematicsStructures())
			{
				foreach (var currentJoint in kinematics.getJoints())
				{
					double jointValue0 = currentConfig.get((uint)jointCounter, 0);
					double jointValueN = nextConfig.get((uint)jointCounter, 0);
					var valueDiff = Math.Abs(jointValue0 - jointValueN);
					var sign = jointValue0 < jointValueN ? 1 : -1;
					var intermediateValue = jointValue0 + (relativeStepWidth * (sign * valueDiff));
					currentJoint.setValue(intermediateValue);
					jointCounter++;
				}
			}
		}
		#endregion

		#region privateData
		private bool disposedValue1;
		/// <summary>
		/// Filled by StartPlanning, which replaces it with a new list on each run.
		/// </summary>
		private List<IKLibPlannerJoint> _plannedPositions;
		#endregion
	}

}
