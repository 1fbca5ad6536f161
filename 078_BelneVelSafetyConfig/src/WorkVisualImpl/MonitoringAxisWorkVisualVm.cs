/*
 * Wraps one ISafetyAxis for showing and editing the safe monitoring settings, and reads every axis
 * value straight from the axis instead of keeping a copy. The constructor subscribes to three
 * sources: the axis's PropertyChanged, the shared safe monitoring switch, and the axis's own
 * monitoring switch. Each handler raises a change notification again under this view model's
 * property names. The enabled flags for the input controls are worked out on each read from
 * IsMaster, IsCoupling and IsSimulated, and for some of them from the two switches as well. A
 * notification of any of these inputs is therefore what lets bound controls refresh.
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
	///   ViewModel class for a <see cref="ISafetyAxis" />. Contains SafeMonitoring specific settings for a SafeDrive.
	/// </summary>
	[UsesAutoNotify]
	public class MonitoringAxisWorkVisualVm : PropertyChangedNotifier, IAxisViewModel
	{
		private readonly ISafetyAxis axis;

		/// <summary>
		/// Both arguments are required. A null throws ArgumentNullException before any event is
		/// subscribed, so an object that fails construction is never left listening to the axis.
		/// </summary>
		internal MonitoringAxisWorkVisualVm(ISafetyAxis axis, IEnumValueData safeMonitoringEnabled)
		{
			if (axis == null)
			{
				throw new ArgumentNullException("axis");
			}

			if (safeMonitoringEnabled == null)
			{
				throw new ArgumentNullException("safeMonitoringEnabled");
			}

			this.axis = axis;
			this.SafeMonitoringEnabled = safeMonitoringEnabled;
			this.axis.PropertyChanged += this.AxisOnPropertyChanged;
			this.SafeMonitoringEnabled.ValueChanged += this.SafeMonitoringEnabledValueChanged;
			this.axis.MonitoringEnabled.ValueChanged += this.MonitoringEnabledValueChanged;
		}

		public bool IsCoupling
		{
			get { return this.axis.IsCouplingAxis; }
		}

		public bool IsSimulated
		{
			get { return this.axis.IsSimulatedAxis; }
		}

		/// <summary>
		/// True only for a master axis that is neither coupled nor simulated, and only while the
		/// safe monitoring switch reads true. The attribute names the same four inputs that the
		/// getter reads.
		/// </summary>
		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling", "SafeMonitoringEnabled")]
		public bool AxisMonitoringEnabledToggleButtonEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated 
                    && this.SafeMonitoringEnabled.CurrentBoolValue;
			}
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool AxisToleranceTextBoxEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		public IUIntValueData BrakeTime
		{
			get { return this.axis.BrakeTime; }
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool BrakeTimeTextBoxEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		public string CurrentType
		{
			get { return this.axis.CurrentType; }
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

		public IEnumValueData MonitoringEnabled
		{
			get { return this.axis.MonitoringEnabled; }
		}

		public IDoubleValueData ReducedVelocity
		{
			get { return this.axis.ReducedVelocity; }
		}

		public IDoubleValueData ReducedVelocityT1
		{
			get { return this.axis.ReducedVelocityT1; }
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool ReducedVelocityT1TextBoxEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		/// <summary>
		/// Adds the axis's own monitoring switch to the master, coupling and simulation checks. The
		/// reduced velocity field is enabled only while both the axis switch and the safe
		/// monitoring switch are on.
		/// </summary>
		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling", "SafeMonitoringEnabled", "MonitoringEnabled")]
		public bool ReducedVelocityTextBoxEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated && this.MonitoringEnabled.CurrentBoolValue 
					&& this.SafeMonitoringEnabled.CurrentBoolValue;
			}
		}

		public string RobotName
		{
			get { return this.axis.RobotName; }
		}

		public IEnumValueData SafeMonitoringEnabled { get; private set; }

		public IDoubleValueData Tolerance
		{
			get { return this.axis.Tolerance; }
		}

		public string CouplingGroupIndex
		{
			get
			{
				// A group index equal to NoCouplingGroupIndex shows as an empty string, so an axis
				// outside any coupling group displays no number. Any other index, for example 2,
				// shows as its ToString text "2".
				return !this.axis.CouplingGroupIndex.Equals(SafetyConfigConstants.NoCouplingGroupIndex) ?
						this.axis.CouplingGroupIndex.ToString() : 
						string.Empty;
			}
		}

		/// <summary>
		/// Axis property names are passed on one to one, except that IsSimulatedAxis and
		/// IsCouplingAxis become IsSimulated and IsCoupling, the names this class exposes. Any name
		/// not listed is dropped and raises no notification.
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
				case "MonitoringEnabled":
					this.FirePropertyChanged("MonitoringEnabled");
					break;
				case "BrakeTime":
					this.FirePropertyChanged("BrakeTime");
					break;
				case "ReducedVelocityT1":
					this.FirePropertyChanged("ReducedVelocityT1");
					break;
				case "Tolerance":
					this.FirePropertyChanged("Tolerance");
					break;
				case "DriveName":
					this.FirePropertyChanged("DriveName");
					break;
				case "CurrentType":
					this.FirePropertyChanged("CurrentType");
					break;
				case "ReducedVelocity":
					this.FirePropertyChanged("ReducedVelocity");
					break;
				case "IsUsed":
					this.FirePropertyChanged("IsUsed");
					break;
				case "RobotName":
					this.FirePropertyChanged("RobotName");
					break;
				case "CouplingGroupIndex":
					this.FirePropertyChanged("CouplingGroupIndex");
					break;
			}
		}

		/// <summary>
		/// Handles a value change inside the switch object itself, as opposed to the axis raising
		/// PropertyChanged for MonitoringEnabled. This is what keeps ReducedVelocityTextBoxEnabled
		/// current when the user toggles the axis switch.
		/// </summary>
		private void MonitoringEnabledValueChanged(object o, EventArgs eventArgs)
		{
			this.FirePropertyChanged("MonitoringEnabled");
		}

		/// <summary>
		/// Announces the shared switch by its property name, so
		/// AxisMonitoringEnabledToggleButtonEnabled and ReducedVelocityTextBoxEnabled, which read
		/// it, can refresh.
		/// </summary>
		private void SafeMonitoringEnabledValueChanged(object o, EventArgs eventArgs)
		{
			this.FirePropertyChanged("SafeMonitoringEnabled");
		}
	}
}
