/*
 * Presents a safety axis as a view model for editing reference positions. Most properties read
 * straight through to the axis, and a few derived flags control icon visibility and whether the
 * reference text boxes can be edited. The constructor subscribes to the axis's PropertyChanged.
 * AxisOnPropertyChanged renames each axis notification to this model's property name and raises it
 * again. The PropertyDependsOn attributes tie the derived flags to the names that are raised.
 */
using System;
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	[UsesAutoNotify]
	public class RefPosAxisWorkVisualVm : PropertyChangedNotifier, IAxisViewModel
	{
		private readonly ISafetyAxis axis;
		private readonly ICommonSafetyData commonSafetyData;

		internal RefPosAxisWorkVisualVm(ISafetyAxis axis)
		{
			if (axis == null)
			{
				throw new ArgumentNullException("axis");
			}

			this.axis = axis;

			// Without this subscription, changes made on the axis would never reach the bound
			// view.
			axis.PropertyChanged += AxisOnPropertyChanged;
		}

		public bool IsCoupling
		{
			get { return axis.IsCouplingAxis; }
		}

		public bool IsSimulated
		{
			get { return axis.IsSimulatedAxis; }
		}

		public string DriveName
		{
			get { return axis.DriveName; }
		}

		[PropertyDependsOn("IsCoupling")]
		public bool IsCouplingIconVisible
		{
			get { return IsCoupling; }
		}

		public bool IsExternal
		{
			get { return axis.IsExternalAxis; }
		}

		public bool IsMaster
		{
			get { return axis.IsMaster; }
		}

		[PropertyDependsOn("IsSimulated")]
		public bool IsSimulatedIconVisible
		{
			get { return IsSimulated; }
		}

		public bool IsUsed
		{
			get { return axis.IsUsed; }
		}

		public object ReferenceAdjustmentPosition
		{
			get { return axis.ReferenceAdjustmentPosition; }
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling")]
		public bool ReferenceAdjustmentPositionTextBoxEnabled
		{
			// True only for a master axis that is neither coupled nor simulated; for example, a
			// simulated master axis gives false.
			get { return IsMaster && !IsCoupling && !IsSimulated; }
		}

		public object ReferenceGroup
		{
			get { return axis.ReferenceGroup; }
		}

		[PropertyDependsOn("IsMaster", "IsSimulated", "IsCoupling", "IsExternal")]
		public bool ReferencePosGroupTextBoxEnabled
		{
			// Has the same conditions as the adjustment-position box plus IsExternal, so a
			// non-external master axis gets an editable adjustment box but a locked group box.
			get { return IsMaster && !IsCoupling && !IsSimulated && IsExternal; }
		}

		public string RobotName
		{
			get { return axis.RobotName; }
		}

		public string CouplingGroupIndex
		{
			get
			{
				// An axis outside any coupling group shows empty text instead of the sentinel
				// number.
				return !axis.CouplingGroupIndex.Equals(SafetyConfigConstants.NoCouplingGroupIndex)
					       ? axis.CouplingGroupIndex.ToString()
					       : string.Empty;
			}
		}

		#region private methods

		private void AxisOnPropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Axis names such as IsSimulatedAxis map to this model's shorter names, and unlisted
			// names fall to default and are dropped, so a new axis property needs a case here to
			// reach the UI.
			switch (e.PropertyName)
			{
				case "IsMaster":
					FirePropertyChanged("IsMaster");
					return;
				case "IsSimulatedAxis":
					FirePropertyChanged("IsSimulated");
					return;
				case "IsCouplingAxis":
					FirePropertyChanged("IsCoupling");
					return;
				case "IsExternalAxis":
					FirePropertyChanged("IsExternal");
					return;
				case "IsUsed":
					FirePropertyChanged("IsUsed");
					return;
				case "RobotName":
					FirePropertyChanged("RobotName");
					return;
				case "DriveName":
					FirePropertyChanged("DriveName");
					return;
				case "ReferenceGroup":
					FirePropertyChanged("ReferenceGroup");
					return;
				case "ReferenceAdjustmentPosition":
					FirePropertyChanged("ReferenceAdjustmentPosition");
					return;
				case "CouplingGroupIndex":
					FirePropertyChanged("CouplingGroupIndex");
					return;
				default:
					return;
			}
		}

		#endregion
	}
}
