using System;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;

namespace LanviTix.ProgrammingCore.Execution
{
	/// <summary>
	/// Arguments for the RcsMotionEvents.
	/// </summary>
	public class RcsMotionCallEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the controller whose call raised the event, so handlers can act on it.
		/// </summary>
		public RcsMotionCallEventArgs(IRrsLandaliaMotionController motionController)
		{
			MotionController = motionController;
		}

		public IRrsLandaliaMotionController MotionController { get; }
	}

	/// <summary>
	/// Expose RCS-call related to the robot motion.
	/// </summary>
	internal class RcsMotionEvents : IRcsMotionEvents, IDisposable
	{
		/// <summary>
		/// These codes must match the ones the controller reports in its call events; a code
		/// missing here is neither registered nor forwarded.
		/// </summary>
		private const int SetInitialPositionOpCode = 116;
		private const int SetNextTargetOpCode = 117;
		private const int GetNextStepOpCode = 118;
		private const int SelectMotionTypeOpCode = 120;
		private const int ModifyLinkedObjectFrameOpCode = 1013;

		private readonly IRrsLandaliaMotionController rrsLandaliaMotionController;
		private bool disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="RcsMotionEvents"/> class.
		/// </summary>
		/// <param name="rrsMotionController">The RRS motion controller.</param>
		public RcsMotionEvents(IRrsMotionController rrsMotionController)
		{
			rrsLandaliaMotionController = rrsMotionController as IRrsLandaliaMotionController;
			// The opcodes are registered before the handlers are attached. Registering them is
			// what makes the controller report those calls.
			RegisterEventsForOpCode();

			if (rrsLandaliaMotionController != null)
			{
				rrsLandaliaMotionController.RcsCallMaking += OnRcsCallMaking;
				rrsLandaliaMotionController.RcsCallMade += OnRcsCallMade;
			}
		}

		/// <summary>
		/// Gets raised before the initial position is set.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> BeforeSetInitialPosition;

		/// <summary>
		/// Gets raised after the initial position is set.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> AfterSetInitialPosition;

		/// <summary>
		/// Gets raised before the next position is set.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> BeforeSetNextTarget;

		/// <summary>
		/// Gets raised after the next target is set.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> AfterSetNextTarget;

		/// <summary>
		/// Gets raised before the next step is requested.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> BeforeGetNextStep;

		/// <summary>
		/// Gets raised after the next step was requested.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> AfterGetNextStep;

		/// <summary>
		/// Gets raised before the motion type is selected.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> BeforeSelectMotionType;

		/// <summary>
		/// Gets raised after the motion type is selected.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> AfterSelectMotionType;

		/// <summary>
		/// Gets raised before the linked object frame is modified.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> BeforeModifyLinkedObjectFrame;

		/// <summary>
		/// Gets raised after the linked object frame is modified.
		/// </summary>
		public event EventHandler<RcsMotionCallEventArgs> AfterModifyLinkedObjectFrame;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Detaching and unregistering happen only once and only when disposing; a second call does
		/// nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (rrsLandaliaMotionController != null)
					{
						rrsLandaliaMotionController.RcsCallMaking -= OnRcsCallMaking;
						rrsLandaliaMotionController.RcsCallMade -= OnRcsCallMade;
					}

					UnregisterEventsForOpCode();
				}
			}

			disposed = true;
		}

		private void RegisterEventsForOpCode()
		{
			if (rrsLandaliaMotionController == null)
			{
				return;
			}

			rrsLandaliaMotionController.RegisterEventForOpCode(SetInitialPositionOpCode);
			rrsLandaliaMotionController.RegisterEventForOpCode(SetNextTargetOpCode);
			rrsLandaliaMotionController.RegisterEventForOpCode(GetNextStepOpCode);
			rrsLandaliaMotionController.RegisterEventForOpCode(SelectMotionTypeOpCode);
			rrsLandaliaMotionController.RegisterEventForOpCode(ModifyLinkedObjectFrameOpCode);
		}

		private void UnregisterEventsForOpCode()
		{
			if (rrsLandaliaMotionController == null)
			{
				return;
			}

			rrsLandaliaMotionController.UnregisterEventForOpCode(SetInitialPositionOpCode);
			rrsLandaliaMotionController.UnregisterEventForOpCode(SetNextTargetOpCode);
			rrsLandaliaMotionController.UnregisterEventForOpCode(GetNextStepOpCode);
			rrsLandaliaMotionController.UnregisterEventForOpCode(SelectMotionTypeOpCode);
			rrsLandaliaMotionController.UnregisterEventForOpCode(ModifyLinkedObjectFrameOpCode);
		}

		/// <summary>
		/// Raised before the controller makes the call; unknown opcodes are ignored.
		/// </summary>
		private void OnRcsCallMaking(object sender, RcsCallMakingEventArgs e)
		{
			switch (e.OpCode)
			{
				case SetInitialPositionOpCode:
					BeforeSetInitialPosition?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case SetNextTargetOpCode:
					BeforeSetNextTarget?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case GetNextStepOpCode:
					BeforeGetNextStep?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case SelectMotionTypeOpCode:
					BeforeSelectMotionType?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case ModifyLinkedObjectFrameOpCode:
					BeforeModifyLinkedObjectFrame?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;
			}
		}

		/// <summary>
		/// Raised after the controller has made the call; unknown opcodes are ignored.
		/// </summary>
		private void OnRcsCallMade(object sender, RcsCallMadeEventArgs e)
		{
			switch (e.OpCode)
			{
				case SetInitialPositionOpCode:
					AfterSetInitialPosition?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case SetNextTargetOpCode:
					AfterSetNextTarget?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case GetNextStepOpCode:
					AfterGetNextStep?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case SelectMotionTypeOpCode:
					AfterSelectMotionType?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;

				case ModifyLinkedObjectFrameOpCode:
					AfterModifyLinkedObjectFrame?.Invoke(this, new RcsMotionCallEventArgs(rrsLandaliaMotionController));
					break;
			}
		}
	}

}
