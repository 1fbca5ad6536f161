/*
 * Connects a physical object as a geometric child or parent of candidate objects whose
 * compatibility identifiers match. GetPossibleParents pairs each compatible type of an unconnected
 * child with matching frame references on the candidates. It walks into kinematic nodes through
 * GetAllFrameReferencesForObject. DoExecute first tries to hang ObjectToConnect under a candidate,
 * then tries to hang a candidate under ObjectToConnect. A link is made only when both sides allow
 * automatic connection, by setting the child state's ParentFrame.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
	public class ConnectGeometricCompatibleObjectsCommand : CommandBase
	{
		public ConnectGeometricCompatibleObjectsCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public ConnectGeometricCompatibleObjectsCommand(
			IObjectStore  objectStore,
			IPhysicalObject objectToConnect,
			IEnumerable<IPhysicalObject> connectionCandidates)
			: base(objectStore)
		{
			ObjectToConnect = objectToConnect;
			ConnectionCandidates = connectionCandidates;
		}

		public override string CommandName
		{
			get
			{
				return "ConnectCompatibleObjectsCommand";
			}
		}

		public IEnumerable<IPhysicalObject> ConnectionCandidates { get; set; }

		public IPhysicalObject ObjectToConnect { get; set; }

		/// <summary>
		/// Only the child's first geometric state is read. Results are ordered by child
		/// compatibility, then candidate, then frame reference, and callers take the first
		/// automatic match in that order.
		/// </summary>
		public static IEnumerable<CompatibleParentInfo> GetPossibleParents(IPhysicalObject child, IEnumerable<IPhysicalObject> parentCandidates)
		{
			var results = new List<CompatibleParentInfo>();

			var geometricState = child.GeometricStates[0];
			if (geometricState.ParentFrame != null)
			{
				// Object is already connected
				return results;
			}

			// Copied once because the candidates are walked again for every child compatibility.
			var candidateList = parentCandidates.ToList();

			foreach (var childCompatibility in geometricState.CompatibleTypes)
			{
				foreach (var parent in candidateList)
				{
					var frameReferences = GetAllFrameReferencesForObject(parent);

					foreach (var frameReference in frameReferences)
					{
						foreach (var parentCompatibility in frameReference.CompatibleTypes)
						{
							// Types match by Identifier alone, so one child type matching two
							// frames yields two entries.
							if (childCompatibility.Identifier == parentCompatibility.Identifier)
							{
								results.Add(
									new CompatibleParentInfo()
										{
											ChildCompatibility = childCompatibility,
											ParentCompatibility = parentCompatibility,
											FrameReference = frameReference,
											ChildState = geometricState
										});
							}
						}
					}
				}
			}

			return results;
		}

		internal static bool TryConnectAsGeometricChild(IPhysicalObject objectToConnect, IEnumerable<IPhysicalObject> connectionCandidates)
		{
			var possibleParents = GetPossibleParents(objectToConnect, connectionCandidates);

			// Only the first entry where both sides allow automatic connection is applied; other
			// matches are ignored.
			var possibleParent = possibleParents.FirstOrDefault(
				x => x.ChildCompatibility.ConnectAutomatically && x.ParentCompatibility.ConnectAutomatically);

			if (possibleParent != null)
			{
				possibleParent.ChildState.ParentFrame = possibleParent.FrameReference;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns at the first child it connects, so at most one candidate becomes a child of the
		/// parent per call.
		/// </summary>
		internal static bool TryConnectAsGeometricParent(IPhysicalObject parent, IEnumerable<IPhysicalObject> childCandidates)
		{
			var parentCandidateList = new List<IPhysicalObject> { parent };

			foreach (var child in childCandidates)
			{
				// Skips children with no geometric state, since GetPossibleParents reads
				// GeometricStates[0].
				if (child.GeometricStates.Count <= 0)
				{
					continue;
				}

				var possibleParents = GetPossibleParents(child, parentCandidateList);

				var possibleParent = possibleParents.FirstOrDefault(
					x => x.ChildCompatibility.ConnectAutomatically && x.ParentCompatibility.ConnectAutomatically);

				if (possibleParent != null)
				{
					possibleParent.ChildState.ParentFrame = possibleParent.FrameReference;

					return true;
				}
			}

			return false;
		}

		protected override void DoExecute()
		{
			if (ObjectToConnect == null)
			{
				throw new System.InvalidOperationException("ObjectToConnect can not be null");
			}

			if (ConnectionCandidates == null)
			{
				throw new System.InvalidOperationException("ConnectionCandidates can not be null");
			}

			// Both null checks run before this early return, so candidates must be set even for an
			// object with no geometric state.
			if (ObjectToConnect.GeometricStates.Count <= 0)
			{
				return;
			}

			// A successful child connection does not stop the parent attempt, so both can connect
			// in one run.
			TryConnectAsGeometricChild(ObjectToConnect, ConnectionCandidates);
			TryConnectAsGeometricParent(ObjectToConnect, ConnectionCandidates);
		}

		private static IEnumerable<IFrameReference> GetAllFrameReferencesForObject(IPhysicalObject physicalObject)
		{
			foreach (var geometricState in physicalObject.GeometricStates)
			{
				foreach (var frameReference in geometricState.FrameReferences)
				{
					yield return frameReference;
				}
			}

			// For a kinematic machine, the machine's own frame references come first. The frame
			// references of every kinematic node follow, gathered by recursion.
			var kinematicMachine = physicalObject as Atoms.KinematicMachine.IKinematicMachine;
			if (kinematicMachine != null)
			{
				foreach (var frameReference in kinematicMachine.KinematicNodes.SelectMany(GetAllFrameReferencesForObject))
				{
					yield return frameReference;
				}
			}
		}
	}

	public class CompatibleParentInfo
	{
		public ICompatibilityInfo ChildCompatibility { get; set; }

		public IGeometricState ChildState { get; set; }

		public IFrameReference FrameReference { get; set; }

		public ICompatibilityInfo ParentCompatibility { get; set; }
	}
}
