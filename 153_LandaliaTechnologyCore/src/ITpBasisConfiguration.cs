/*
 * Getter-only settings such as motion modes, timer and hop versions, velocity limit, team members
 * and workspaces; INotifyPropertyChanged lets listeners react when these values change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Landalia.TechnologyCore
{
	public interface ITpBasisConfiguration : INotifyPropertyChanged
	{
		IEnumerable<string> AvailableMotionModes { get; }
		bool ConsolidateIoInlineForms { get; }
		Func<string, bool> Filter { get; }
		HopVersion HopVersion { get; }
		TimerVersion TimerVersion { get; }

		double MaximumCartesianVelocity { get; }

		bool MotionSyncAvailable { get; }
		IEnumerable<ITeamMember> TeamMembers { get; }
		IEnumerable<IWorkSpace> WorkSpaces { get; }
		System.Boolean EnableRemoteCommands { get; }
	}
}
