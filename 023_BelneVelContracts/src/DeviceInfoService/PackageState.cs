using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     Provides state information about a specific package.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class PackageState
	{
		/// <summary>Default CTOR</summary>
		public PackageState()
		{
			Errors = new List<MessageInfo>();
			State = ProjectState.None;
			IsPinned = false;
		}

		/// <summary>Secondary CTOR</summary>
		/// <param name="projectState">Holds the project state information.</param>
		[UseAsMockUp]
		public PackageState(ProjectState projectState)
		{
			Errors = new List<MessageInfo>();
			// Going through SetState means an Active start state also sets LastActivationTime,
			// which assigning State directly would skip.
			SetState(projectState);
			IsPinned = false;
		}

		/// <summary>
		///     Returns any project error that is present.
		/// </summary>
		[DataMember]
		public IList<MessageInfo> Errors
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _errors;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_errors = value;
			}
		}

		/// <summary>
		///     Flag indicating whether this package is pinned in order to prevent project deletion.
		/// </summary>
		[DataMember]
		public bool IsPinned
		{
			get;
			set;
		}

		/// <summary>
		///     Time of last project activation
		/// </summary>
		[DataMember]
		public DateTime LastActivationTime
		{
			get;
			set;
		}

		/// <summary>
		///     Access class for the current project state.
		/// </summary>
		[DataMember]
		public ProjectState State
		{
			get;
			set;
		}

		/// <summary>
		/// Setzt den Status nur, wenn sich dieser unterscheidet.
		/// Wenn der Status gesetzt wurde und der neue Wert Activ ist, wird der aktuelle Zeitpunkt als Aktivierungszeitpunkt gesetzt
		/// </summary>
		/// <param name="newState"></param>
		public void SetState(ProjectState newState)
		{
			// Setting the same state again returns early, so a repeated Active does not refresh
			// the activation time.
			if (State == newState)
			{
				return;
			}
			State = newState;
			if (State == ProjectState.Active)
			{
				// Local time, not UTC, is stored, so the value depends on the time zone of the
				// machine that made the change.
				LastActivationTime = DateTime.Now;
			}
		}

		private IList<MessageInfo> _errors;
	}
}
