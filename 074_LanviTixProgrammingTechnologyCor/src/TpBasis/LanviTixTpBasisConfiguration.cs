/*
 * Keeps a snapshot of robot-controller settings for a technology context and reports changes
 * through PropertyChanged. The constructor computes every value once through RefreshComplete and
 * then subscribes to robot-network and tool/base events, so later events recompute only the values
 * they affect. Each Refresh method returns early while the context is not valid, which keeps the
 * previous value. Each setter skips equal values, so listeners are notified only on a change.
 * Dispose removes the same two handlers, because an event publisher keeps a reference to every
 * subscriber it holds.
 */
namespace LanviTix.Programming.TechnologyCore.TpBasis
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;

	using LanviTix.ProgrammingCore;
	using LanviTix.ProgrammingCore.Conversion;
	using LanviTix.ProgrammingCore.RoboTeam;
	using LanviTix.ProgrammingCore.Statements;
	using Landalia.TechnologyCore;
	using Landalia.TechnologyCore.InlineForms;

	using TelveVo.Create3D;

	public class LanviTixTpBasisConfiguration : ITpBasisConfiguration, INotifyPropertyChanged, IDisposable
	{
		#region Constructors and Destructors

		public LanviTixTpBasisConfiguration(
			ISimTechnologyContext context,
			IRoboTeamManager roboTeamManager,
			IToolBaseObserver toolBaseObserver,
			IAdditionalMachineInfoProvider motionModeProvider)
		{
			// Only the context is required, because every Refresh method dereferences it. The
			// other three dependencies may be null: AttachEvents and GetAvailableMotionModes check
			// them before use.
			this.context = context ?? throw new ArgumentNullException(nameof(context));

			this.roboTeamManager = roboTeamManager;
			this.toolBaseObserver = toolBaseObserver;
			this.motionModeProvider = motionModeProvider;

			// Values are filled before the handlers are attached. No PropertyChanged subscriber
			// can exist before the constructor returns, so these first assignments notify nobody.
			RefreshComplete();

			AttachEvents(true);
		}

		#endregion

		#region Delegates and Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Public Properties

		public IEnumerable<string> AvailableMotionModes
		{
			get => availableMotionModes;
			set
			{
				// The static object.Equals is used here, so for a sequence type that does not
				// override Equals, a new instance with identical items still counts as a change
				// and raises the event.
				if (Equals(value, availableMotionModes))
				{
					return;
				}

				availableMotionModes = value;
				RaisePropertyChanged(nameof(AvailableMotionModes));
			}
		}

		public bool ConsolidateIoInlineForms => false;

		/// <summary>
		/// Accepts every string.
		/// </summary>
		public Func<string, bool> Filter => delegate { return true; };

		public HopVersion HopVersion { 
			get => hopVersion;
			set {
				if (hopVersion == value)
				{
					return;
				}

				hopVersion = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HopVersion)));
			}
		}

		public TimerVersion TimerVersion
		{
			get => timerVersion;
			set
			{
				if (timerVersion == value)
				{
					return;
				}

				timerVersion = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TimerVersion)));
			}
		}

		public double MaximumCartesianVelocity
		{
			get => maximumCartesianVelocity;
			set
			{
				// double.Equals treats NaN as equal to NaN, so assigning NaN twice raises the
				// event only once.
				if (maximumCartesianVelocity.Equals(value))
				{
					return;
				}

				maximumCartesianVelocity = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaximumCartesianVelocity)));
			}
		}

		public IEnumerable<ITeamMember> TeamMembers
		{
			get => teamMembers;
			set
			{
				if (Equals(value, teamMembers))
				{
					return;
				}

				teamMembers = value;
				// ComputeTeamMembers builds a new List on every call, so each refresh passes this
				// check and raises the event, even when the members are unchanged.
				RaisePropertyChanged(nameof(TeamMembers));
			}
		}

		public IEnumerable<IWorkSpace> WorkSpaces
		{
			get => workSpaces;
			set
			{
				if (Equals(value, workSpaces))
				{
					return;
				}

				workSpaces = value;
				RaisePropertyChanged(nameof(WorkSpaces));
			}
		}

		public bool EnableRemoteCommands => false;

		public bool MotionSyncAvailable
		{
			get => motionSyncAvailable;
			// This can change only through RefreshMotionSyncAvailable.
			private set
			{
				if (value == motionSyncAvailable)
				{
					return;
				}

				motionSyncAvailable = value;
				RaisePropertyChanged(nameof(MotionSyncAvailable));
			}
		}

		#endregion

		#region Interface Implementations

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Handlers are detached only on the first call with disposing true; the flag is set in
		/// every case, so later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					AttachEvents(false);
				}
			}

			disposed = true;
		}

		protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private static IEnumerable<string> GetAllMotionModes()
		{
			// This fallback list is used only when no motionModeProvider was supplied.
			return new[] { "#STANDARD", "#DYNAMIC", "#PATH", "#ECO" };
		}

		private static bool WorkSpacesChanged(RobotNetworkChangeType changeType)
		{
			// Only robot-member additions and removals make the workspace list stale.
			return changeType == RobotNetworkChangeType.RobotMemberAdded || changeType == RobotNetworkChangeType.RobotMemberRemoved;
		}

		private void AttachEvents(bool attach)
		{
			if (attach)
			{
				if (this.roboTeamManager != null)
				{
					this.roboTeamManager.RobotNetworkChanged += OnNetworksChanged;
				}

				if (this.toolBaseObserver != null)
				{
					this.toolBaseObserver.Changed += OnToolBaseChanged;
				}
			}
			else
			{
				if (this.roboTeamManager != null)
				{
					this.roboTeamManager.RobotNetworkChanged -= OnNetworksChanged;
				}

				if (this.toolBaseObserver != null)
				{
					this.toolBaseObserver.Changed -= OnToolBaseChanged;
				}
			}
		}

		/// <summary>
		/// These coordinator and IO-member changes trigger no refresh at all.
		/// </summary>
		private bool CanBeIgnored(RobotNetworkChangeType changeType)
		{
			return changeType == RobotNetworkChangeType.DeviceCoordinatorAdded ||
				   changeType == RobotNetworkChangeType.DeviceCoordinatorRemoved ||
				   changeType == RobotNetworkChangeType.IoCommunicationMemberAdded ||
				   changeType == RobotNetworkChangeType.IoCommunicationMemberRemoved;
		}

		private IBase[] ComputeBases(ISimComponent robot)
		{
			// A component without a root robot controller yields null instead of an empty array,
			// so a TeamMember's Bases may be null.
			var tools = robot.GetRootRobotController();
			var result = new List<IBase>();

			if (tools == null)
			{
				return null;
			}

			for (var i = 0; i < tools.Bases.Count; i++)
			{
				var frame = tools.Bases[i];
				string connectedKssRobotName = null;
				// A base of type RobotAndAttachment that is attached to another kinematic gets
				// that kinematic's component name as a suffix, for example "B1 (R2)"; any other
				// base keeps its own name, or "" when the name is null.
				if (frame.GetBaseType() == global::LanviTix.ProgrammingCore.Conversion.BaseType.RobotAndAttachment
					&& frame.IsAttachedToKssKinematic(out var attachedTo))
				{
					connectedKssRobotName = attachedTo?.GetRootRobotController()?.Node.Component.Name;
				}

				if (!string.IsNullOrEmpty(connectedKssRobotName))
				{
					// Indices are 1-based: the base at position 0 gets Index 1.
					result.Add(new Base
					{
						Index = i + 1,
						Name = $"{frame.Name} ({connectedKssRobotName})"
					});
				}
				else
				{
					result.Add(new Base
					{
						Index = i + 1,
						Name = frame.Name ?? ""
					});
				}
			}

			return result.ToArray();
		}

		private bool ComputeMotionSyncAvailable()
		{
			// A lifted comparison with a null int? is false, so a missing robot or team gives
			// false. A team with 2 or more members gives true.
			return this.context.Robot?.GetRoboTeam()?.GetMembers().Count() > 1;
		}

		private IEnumerable<ITeamMember> ComputeTeamMembers()
		{
			var memberList = new List<ITeamMember>();

			// Robot is dereferenced without a null check; this runs only after RefreshTeamMembers
			// has checked IsValid.
			var name = this.context.Robot.Name;
			// the active robot also counts
			memberList.Add(new TeamMember
			{
				Index = 1,
				Name = name,
				Bases = ComputeBases(this.context.Robot)
			});
			var robotTeam = this.context.Robot.GetRoboTeam();
			if (robotTeam != null)
			{
				// The active robot always holds Index 1, and members sharing its name are skipped
				// so it is not listed twice. For active "R1" and team {R1, R2, R3}, the result is
				// R1=1, R2=2, R3=3.
				var id = 2;
				foreach (var member in robotTeam.GetMembers())
				{
					if (!string.Equals(member.Name, name))
					{
						memberList.Add(new TeamMember
						{
							Index = id++,
							Name = member.Name,
							Bases = ComputeBases(member)
						});
					}
				}
			}

			return memberList;
		}

		/// <summary>
		/// This is a lazy iterator: the semaphores are read each time WorkSpaces is enumerated, not
		/// when RefreshWorkSpace runs.
		/// </summary>
		private IEnumerable<IWorkSpace> ComputeWorkSpaces()
		{
			if (this.context.IsValid)
			{
				var index = 1;
				foreach (var semaphoreName in this.context.Robot.GetSemaphores())
				{
					yield return new WorkSpace { Name = semaphoreName.Name, Index = index++ };
				}
			}
		}

		private IEnumerable<string> GetAvailableMotionModes(ISimComponent robot)
		{
			return this.motionModeProvider != null ? this.motionModeProvider.GetAvailableMotionModes(robot) : GetAllMotionModes();
		}

		private void OnNetworksChanged(object sender, RobotNetworkChangedEventArgs e)
		{
			if (CanBeIgnored(e.ChangeType))
			{
				return;
			}

			// not all robot network changes are relevant
			if (WorkSpacesChanged(e.ChangeType))
			{
				RefreshWorkSpace();
			}
			// Every change that is not ignored rebuilds motion sync and the team members, since
			// either may depend on membership.
			RefreshMotionSyncAvailable();
			RefreshTeamMembers();
		}

		private void OnToolBaseChanged(object sender, RobotFrameChangedEventArgs e)
		{
			// Only a selection change is skipped; any other frame change rebuilds the team members
			// so that base names and indices stay current.
			if (e.ChangeType != RobotFrameChangeType.Selected)
			{
				RefreshTeamMembers();
			}
		}

		private void RefreshAvailableMotionModes()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			AvailableMotionModes = GetAvailableMotionModes(this.context.Robot);
		}

		private void RefreshComplete()
		{
			RefreshHopVersion();
			RefreshTimerVersion();
			RefreshMaximumCartesianVelocity();
			RefreshAvailableMotionModes();
			RefreshMotionSyncAvailable();
			RefreshTeamMembers();
			RefreshWorkSpace();
		}

		private void RefreshHopVersion()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			// A malformed firmware string makes Version.Parse throw. A value needs at least major
			// and minor parts, such as "8.6"; the same parse repeats in the next two Refresh
			// methods.
			var version = Version.Parse(this.context.Robot.GetPropertyValue<string>("Controller::Firmware Version", "8.6.0"));
			this.HopVersion = TpBasisConfiguration.ComputeHopVersion(version);
		}

		private void RefreshTimerVersion()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			var version = Version.Parse(this.context.Robot.GetPropertyValue<string>("Controller::Firmware Version", "8.6.0"));
			this.TimerVersion = TpBasisConfiguration.ComputeTimerVersion(version);
		}

		private void RefreshMaximumCartesianVelocity()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			var version = Version.Parse(this.context.Robot.GetPropertyValue<string>("Controller::Firmware Version", "8.6.0"));
			this.MaximumCartesianVelocity = TpBasisConfiguration.ComputeMaximumCartesianVelocity(version);
		}

		private void RefreshMotionSyncAvailable()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			this.MotionSyncAvailable = ComputeMotionSyncAvailable();
		}

		private void RefreshTeamMembers()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			this.TeamMembers = ComputeTeamMembers();
		}

		private void RefreshWorkSpace()
		{
			if (!this.context.IsValid)
			{
				return;
			}

			this.WorkSpaces = ComputeWorkSpaces();
		}

		#endregion

		#region Fields

		private readonly ISimTechnologyContext context;

		private readonly IAdditionalMachineInfoProvider motionModeProvider;

		private readonly IRoboTeamManager roboTeamManager;

		private readonly IToolBaseObserver toolBaseObserver;

		private IEnumerable<string> availableMotionModes;

		/// <summary>
		/// Determines whether the object was disposed.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Stays 2.0 until a valid context replaces it.
		/// </summary>
		private double maximumCartesianVelocity = 2.0;

		private HopVersion hopVersion;

		private TimerVersion timerVersion;

		private bool motionSyncAvailable;

		private IEnumerable<ITeamMember> teamMembers;

		private IEnumerable<IWorkSpace> workSpaces;

		#endregion
	}
}
