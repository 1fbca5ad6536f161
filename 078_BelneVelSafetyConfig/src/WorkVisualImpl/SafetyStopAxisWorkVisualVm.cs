/*
 * Wraps one ISafetyAxis for the safety stop settings: it reads values from the axis and writes the
 * six per-group monitoring switches back to it. Each group setter also sets the matching entry of
 * a six-element changed-flag array and announces the array, so a view can mark the edited
 * checkboxes. The constructor subscribes to the axis's PropertyChanged, the shared safety stop
 * switch and the data access's DataSaved event. A save clears every flag again, so the flags mark
 * edits made since the last save. The enabled states of the inputs are worked out on each read
 * from IsMaster, IsCoupling and IsSimulated.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	using System;
	using System.ComponentModel;
	using BelneVel.Common.Attributes;
	using BelneVel.Common.ViewModel;
	using BelneVel.Interfaces.Safety;
	using SafetyConfig.Common;
	using SafetyConfig.ViewModel.Interfaces;

	/// <summary>
	///   ViewModel class for a <see cref="ISafetyAxis" />. Contains SafetyStop  specific settings for a SafeDrive.
	/// </summary>
	[UsesAutoNotify]
	public class SafetyStopAxisWorkVisualVm : PropertyChangedNotifier, IAxisViewModel
	{
		private readonly ISafetyAxis axis;
		private readonly ICommonSafetyData commonSafetyData;
		private readonly IEnumValueData safetyStopEnabled;
		private readonly ISafetyConfigDataAccess safetyDataAccess;

		/// <summary>
		/// A null axis or safetyStopEnabled throws ArgumentNullException. The flag array is created
		/// before any subscription, so no handler can find it null.
		/// </summary>
		internal SafetyStopAxisWorkVisualVm(
				ISafetyAxis axis,
				IEnumValueData safetyStopEnabled,
				ISafetyConfigDataAccess safetyDataAccess)
		{
			if (axis == null)
			{
				throw new ArgumentNullException("axis");
			}

			if (safetyStopEnabled == null)
			{
				throw new ArgumentNullException("safetyStopEnabled");
			}

			// Six entries, one for each group setter; the index is the group number minus one.
			this.MonitorSafetyStopAxisGroupsEnabledChanged = new bool[6];
			this.axis = axis;
			this.axis.PropertyChanged += this.AxisOnPropertyChanged;
			this.safetyStopEnabled = safetyStopEnabled;
			this.safetyStopEnabled.ValueChanged += this.SafetyStopEnabledChanged;
			this.safetyDataAccess = safetyDataAccess;
			this.safetyDataAccess.DataSaved += this.SafetyConfigSavedHandler;
		}

		public bool IsCoupling
		{
			get { return this.axis.IsCouplingAxis; }
		}

		public bool IsSimulated
		{
			get { return this.axis.IsSimulatedAxis; }
		}

		public string RobotName
		{
			get { return this.axis.RobotName; }
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool AxisToleranceTextBoxEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		public string DriveName
		{
			get { return this.axis.DriveName; }
		}

		[PropertyDependsOn("IsCoupling")]
		public bool IsCouplingIconVisible
		{
			get { return this.IsCoupling; }
		}

		public bool IsMaster
		{
			get { return this.axis.IsMaster; }
		}

		[PropertyDependsOn("IsSimulated")]
		public bool IsSimulatedIconVisible
		{
			get { return this.IsSimulated; }
		}

		public bool IsUsed
		{
			get { return this.axis.IsUsed; }
		}

		public bool MonitorSafetyStopAxisGroup1Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup1Enabled;
			}

			// Writes to the axis first, then marks group 1 as changed. The flag is set on every
			// assignment, even one that writes the value the axis already holds.
			set
			{
				this.axis.MonitorSafetyStopAxisGroup1Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(1);
			}
		}

		public bool MonitorSafetyStopAxisGroup2Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup2Enabled;
			}

			set
			{
				this.axis.MonitorSafetyStopAxisGroup2Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(2);
			}
		}

		public bool MonitorSafetyStopAxisGroup3Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup3Enabled;
			}

			set
			{
				this.axis.MonitorSafetyStopAxisGroup3Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(3);
			}
		}

		public bool MonitorSafetyStopAxisGroup4Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup4Enabled;
			}

			set
			{
				this.axis.MonitorSafetyStopAxisGroup4Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(4);
			}
		}

		public bool MonitorSafetyStopAxisGroup5Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup5Enabled;
			}

			set
			{
				this.axis.MonitorSafetyStopAxisGroup5Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(5);
			}
		}

		public bool MonitorSafetyStopAxisGroup6Enabled
		{
			get
			{
				return this.axis.MonitorSafetyStopAxisGroup6Enabled;
			}

			set
			{
				this.axis.MonitorSafetyStopAxisGroup6Enabled = value;
				this.UpdateMonitorSafetyStopAxisGroupsEnabledChanged(6);
			}
		}

		public bool[] MonitorSafetyStopAxisGroupsEnabledChanged { get; set; }

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool MonitorSafetyStopAxisGroupToggleButtonEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		/// <summary>
		/// Read from the shared switch, not from the axis; SafetyStopEnabledChanged is what
		/// announces a change of it.
		/// </summary>
		public bool SafetyStopEnabled
		{
			get { return this.safetyStopEnabled.CurrentBoolValue; }
		}

		public IDoubleValueData Tolerance
		{
			get { return this.axis.Tolerance; }
		}

		public string CouplingGroupIndex
		{
			get
			{
				// The NoCouplingGroupIndex value shows as an empty string; any other index shows
				// as its ToString text.
				return !this.axis.CouplingGroupIndex.Equals(SafetyConfigConstants.NoCouplingGroupIndex) ?
						this.axis.CouplingGroupIndex.ToString() :
						string.Empty;
			}
		}

		/// <summary>
		/// Group numbers run from 1 to 6, so setting MonitorSafetyStopAxisGroup3Enabled sets entry
		/// 2. The same array object is announced each time; only its contents change.
		/// </summary>
		private void UpdateMonitorSafetyStopAxisGroupsEnabledChanged(int axisGroup)
		{
			this.MonitorSafetyStopAxisGroupsEnabledChanged[axisGroup - 1] = true;
			this.FirePropertyChanged("MonitorSafetyStopAxisGroupsEnabledChanged");
		}

		/// <summary>
		/// Names are passed on unchanged, except that IsSimulatedAxis and IsCouplingAxis become
		/// IsSimulated and IsCoupling. Any name not listed is ignored.
		/// </summary>
		private void AxisOnPropertyChanged(object o, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsMaster":
					this.FirePropertyChanged("IsMaster");
					break;
				case "IsSimulatedAxis":
					this.FirePropertyChanged("IsSimulated");
					break;
				case "IsCouplingAxis":
					this.FirePropertyChanged("IsCoupling");
					break;
				case "IsUsed":
					this.FirePropertyChanged("IsUsed");
					break;
				case "DriveName":
					this.FirePropertyChanged("DriveName");
					break;
				case "Tolerance":
					this.FirePropertyChanged("Tolerance");
					break;
				case "RobotName":
					this.FirePropertyChanged("RobotName");
					break;
				// A group switch changed on the axis itself is announced here, but only the
				// setters of this class set the changed flags.
				case "MonitorSafetyStopAxisGroup1Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup1Enabled");
					break;
				case "MonitorSafetyStopAxisGroup2Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup2Enabled");
					break;
				case "MonitorSafetyStopAxisGroup3Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup3Enabled");
					break;
				case "MonitorSafetyStopAxisGroup4Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup4Enabled");
					break;
				case "MonitorSafetyStopAxisGroup5Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup5Enabled");
					break;
				case "MonitorSafetyStopAxisGroup6Enabled":
					this.FirePropertyChanged("MonitorSafetyStopAxisGroup6Enabled");
					break;
				case "CouplingGroupIndex":
					this.FirePropertyChanged("CouplingGroupIndex");
					break;
			}
		}

		/// <summary>
		/// Clears all six entries in place and announces the array once, after the loop.
		/// </summary>
		private void ResetCheckboxChanged()
		{
			for (var i = 0; i < this.MonitorSafetyStopAxisGroupsEnabledChanged.Length; i++)
			{
				this.MonitorSafetyStopAxisGroupsEnabledChanged[i] = false;
			}

			this.FirePropertyChanged("MonitorSafetyStopAxisGroupsEnabledChanged");
		}

		private void SafetyStopEnabledChanged(object o, EventArgs e)
		{
			this.FirePropertyChanged("SafetyStopEnabled");
		}

		/// <summary>
		/// Runs on every DataSaved from the data access, so a save ends the changed marking for all
		/// groups of this axis.
		/// </summary>
		private void SafetyConfigSavedHandler(object theSender, EventArgs args)
		{
			this.ResetCheckboxChanged();
		}
	}
}
