/*
 * Wraps a safety axis for display, exposing its values under view-facing property names and
 * re-raising the axis's change notifications under those names. The constructor subscribes to the
 * axis, and the handler maps each axis property name to the matching exposed name. Most names pass
 * through unchanged, but IsSimulatedAxis and IsCouplingAxis are renamed, and CouplingGroupIndex is
 * reformatted as a string.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Common.ViewModel;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public class BrakingBeforeRestrictedAreasAxisWorkVisualVm : PropertyChangedNotifier, IAxisViewModel
    {
        private readonly ISafetyAxisInternal axis;

        public BrakingBeforeRestrictedAreasAxisWorkVisualVm(ISafetyAxisInternal axis)
        {
            if (axis == null)
            {
                throw new ArgumentNullException(nameof(axis));
            }

            this.axis = axis;
            // Subscribing here keeps bindings on this view model current; the handler below
            // translates the axis's names into this class's names.
            axis.PropertyChanged += OnAxisPropertyChanged;
        }

        public bool IsCoupling => axis.IsCouplingAxis;

        public bool IsSimulated => axis.IsSimulatedAxis;

        public IDoubleValueData BrakeRampGradient => axis.BrakeRampGradient;

        public ISafetyDrive Drive => axis.Drive;

        public string DriveName => axis.DriveName;

        public bool IsUsed => axis.IsUsed;

        public IUIntValueData RampStopGroup => axis.RampStopGroup;

        public string RobotName => axis.RobotName;

        /// <summary>
        /// The no-coupling constant becomes an empty string, so the view shows nothing for it; any
        /// other index is shown through ToString.
        /// </summary>
        public string CouplingGroupIndex => !axis.CouplingGroupIndex.Equals(SafetyConfigConstants.NoCouplingGroupIndex) ? axis.CouplingGroupIndex.ToString() : string.Empty;

        private void OnAxisPropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the listed names are forwarded; a change to any other axis property raises
            // nothing here.
            switch (e.PropertyName)
            {
                // The axis property and the exposed property have different names, so the
                // notification must carry this class's name or bindings would miss it.
                case "IsSimulatedAxis":
                    FirePropertyChanged("IsSimulated");
                    break;
                case "IsCouplingAxis":
                    FirePropertyChanged("IsCoupling");
                    break;
                case "IsUsed":
                    FirePropertyChanged("IsUsed");
                    break;
                case "DriveName":
                    FirePropertyChanged("DriveName");
                    break;
                case "RampStopGroup":
                    FirePropertyChanged("RampStopGroup");
                    break;
                case "BrakeRampGradient":
                    FirePropertyChanged("BrakeRampGradient");
                    break;
                case "RobotName":
                    FirePropertyChanged("RobotName");
                    break;
                case "Drive":
                    FirePropertyChanged("Drive");
                    break;
                // CouplingGroupIndex is derived, so raising it makes bindings re-read the
                // formatted string rather than the raw index.
                case "CouplingGroupIndex":
                    FirePropertyChanged("CouplingGroupIndex");
                    break;
            }
        }
    }
}
