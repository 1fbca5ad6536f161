/*
 * Carries the robot component that a debug event refers to. The constructor rejects null, so
 * handlers can read RobotComponent without checking it.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
	public partial class DebugRobotEventArgs : EventArgs
	{
		#region Public Constructors

		public DebugRobotEventArgs(ISimComponent robotComponent)
		{
			RobotComponent = robotComponent ?? throw new ArgumentNullException(nameof(robotComponent));
		}

		#endregion

		#region Public Properties

		public ISimComponent RobotComponent { get; }

		#endregion

		#region Public Methods

		public override string ToString()
		{
			return $"RobotComponent: {RobotComponent}";
		}

		#endregion
	}
}
