/*
 * Moves a geometric state to a new offset within its parent frame. It then marks every calibrated
 * frame that uses the parent frame, and each of that frame's calibration primitives, as not
 * calibrated. GeometricState must be set beforehand, or DoExecute throws
 * InvalidOperationException.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
	public class MovePhysicalObjectInParentCommand : CommandBase
	{
		public MovePhysicalObjectInParentCommand(IObjectStore objectStore) : base(objectStore)
		{
		}

		public override string CommandName
		{
			get { return "BelneVel.MovePhysicalObjectInParentCommand"; }
		}

		protected override void DoExecute()
		{
			CheckPreferences();

			GeometricState.Offset = PositionInParent;

			// Without a parent frame, only the offset changes and no calibration flag is touched.
			if (GeometricState.ParentFrame != null)
			{
				foreach (IObject element in ((IObject)GeometricState.ParentFrame).GetCustomers(typeof(ICalibratedFrame)))
				{
					var domainobject = (ICalibratedFrame) element;
					foreach (var primitive in domainobject.CalibrationPrimitives)
					{
						primitive.Calibrated = false;
					}

					domainobject.Calibrated = false;
				}
			}
		}

		private void CheckPreferences()
		{
			if (GeometricState == null)
			{
				throw new System.InvalidOperationException("Physical object must not be null in MoveObjectCommand");
			}
		}

		public IGeometricState GeometricState { get; set; }
		public Frame PositionInParent { get; set; }
	}
}
