/*
 * Presents one ISafetyAxis in space monitoring and lets the user include it in range monitoring or
 * leave it out. Selection keeps no state here. IsSelected, LowerBound and UpperBound are all read
 * from the range that the IAxisRangeMonitoring object holds for the axis, and the setter changes
 * that object. A selection change also sets a changed flag, which a DataSaved event from the data
 * access clears again.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	using System;
	using System.ComponentModel;
	using BelneVel.Common.Attributes;
	using BelneVel.Common.ViewModel;
	using BelneVel.Interfaces.Safety;
	using SafetyConfig.ViewModel;
	using SafetyConfig.ViewModel.Interfaces;

	/// <summary>
	///   ViewModel class for si-space monitoring. 
	///   Contains settings for a decision, if an <see cref="ISafetyAxis" /> is only selected in SISpace.
	/// </summary>
	[UsesAutoNotify]
	internal class SpaceAxisWorkVisualVm : PropertyChangedNotifier, IAxisViewModel, ISelectableSpaceAxis
	{
		private readonly IAxisRangeMonitoring rangeMonitoring;
		private readonly ISafetyConfigDataAccess safetyDataAccess;

		/// <summary>
		/// A null axis or rangeMonitoring throws ArgumentNullException. The axis is stored before
		/// its PropertyChanged is subscribed.
		/// </summary>
		public SpaceAxisWorkVisualVm(
				ISafetyAxis axis, 
				IAxisRangeMonitoring rangeMonitoring, 
				ISafetyConfigDataAccess safetyDataAccess)
		{
			if (axis == null)
			{
				throw new ArgumentNullException("axis");
			}

			if (rangeMonitoring == null)
			{
				throw new ArgumentNullException("rangeMonitoring");
			}

			this.AxisRef = axis;
			this.rangeMonitoring = rangeMonitoring;
			this.AxisRef.PropertyChanged += this.AxisOnPropertyChanged;
			this.safetyDataAccess = safetyDataAccess;
			this.safetyDataAccess.DataSaved += this.SafetyConfigSavedHandler;
		}

		public bool IsCoupling
		{
			get { return this.AxisRef.IsCouplingAxis; }
		}

		public bool IsSimulated
		{
			get { return this.AxisRef.IsSimulatedAxis; }
		}

		public string RobotName
		{
			get { return this.AxisRef.RobotName; }
		}

		public ISafetyAxis AxisRef { get; private set; }

		public bool IsSelected
		{
			get
			{
				// An axis counts as selected exactly when the range monitoring object returns a
				// range for it.
				return this.GetAxisRange() != null;
			}

			set
			{
				// The bounds are announced together with IsSelected because they come from the
				// same range and are null while the axis is unselected. The changed flag is set on
				// every assignment, even one that writes the current value.
				this.rangeMonitoring.SetAxisAsMonitored(this.AxisRef, value);
				this.FirePropertyChanged("IsSelected", "LowerBound", "UpperBound");
				this.IsAxisMonitoringSelectedChanged = true;
			}
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool AxisEnabledToggleButtonEnabled
		{
			get
			{
				return this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		/// <summary>
		/// Bound fields are enabled only for a selected master axis that is neither coupled nor
		/// simulated.
		/// </summary>
		[PropertyDependsOn("IsSelected", "IsMaster", "IsSimulated", "IsCoupling")]
		public bool BoundTextBoxEnabled
		{
			get
			{
				return this.IsSelected && this.IsMaster && !this.IsCoupling && !this.IsSimulated;
			}
		}

		public string DriveName
		{
			get { return this.AxisRef.DriveName; }
		}

		public bool IsAxisMonitoringSelectedChanged { get; set; }

		[PropertyDependsOn("IsCoupling")]
		public bool IsCouplingIconVisible
		{
			get { return this.IsCoupling; }
		}

		public bool IsMaster
		{
			get { return this.AxisRef.IsMaster; }
		}

		[PropertyDependsOn("IsSimulated")]
		public bool IsSimulatedIconVisible
		{
			get { return this.IsSimulated; }
		}

		public bool IsUsed
		{
			get { return this.AxisRef.IsUsed; }
		}

		public IDoubleValueData LowerBound
		{
			// Null when the axis has no range, so a bound view gets no value object for either
			// bound.
			get { return this.GetAxisRange()?.LowerBound; }
		}

		public IDoubleValueData UpperBound
		{
			get { return this.GetAxisRange()?.UpperBound; }
		}

		/// <summary>
		/// Only these five names are passed on, with IsSimulatedAxis and IsCouplingAxis renamed to
		/// the names this class exposes. Any other name is ignored.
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
				case "DriveName":
					this.FirePropertyChanged("DriveName");
					break;
				case "IsUsed":
					this.FirePropertyChanged("IsUsed");
					break;
			}
		}

		private ISingleAxisRange GetAxisRange()
		{
			return this.rangeMonitoring.GetAxisRange(this.AxisRef);
		}

		/// <summary>
		/// Announces the cleared flag, so a bound view drops its edited marking after a save.
		/// </summary>
		private void ResetCheckboxChanged()
		{
			this.IsAxisMonitoringSelectedChanged = false;
			this.FirePropertyChanged("IsAxisMonitoringSelectedChanged");
		}

		private void SafetyConfigSavedHandler(object theSender, EventArgs args)
		{
			this.ResetCheckboxChanged();
		}
	}
}
