/*
 * Holds the global trace options: the default pre-trigger, the trigger limitation flag and the
 * legacy-names tooltip flag. Each setter stores the value and raises a property change on every
 * call, whether or not the value differs.
 */
using System;
using System.Linq.Expressions;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.DataContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    /// <summary>
    ///     Trace option values with property change notification.
    /// </summary>
    public class TraceOptionViewModel : PropertyChangedNotifier
    {
        private static TraceOptionViewModel instance;
        private int defaultPreTrigger;

        private Boolean isTriggerLimitationActive;

        private Boolean _isLegacyNamesTooltipActive;
        public Int32 DefaultPreTrigger
        {
            get { return this.defaultPreTrigger; }

            set
            {
                this.defaultPreTrigger = value;
                this.FirePropertyChanged(() => this.DefaultPreTrigger);
            }
        }

        public Boolean IsTriggerLimitationActive
        {
            get { return this.isTriggerLimitationActive; }

            set
            {
                this.isTriggerLimitationActive = value;
                this.FirePropertyChanged(() => this.IsTriggerLimitationActive);
            }
        }
        
        public Boolean IsLegacyNamesTooltipActive
        {
            get { return _isLegacyNamesTooltipActive; }
            set
            {
                _isLegacyNamesTooltipActive = value;
                this.FirePropertyChanged(() => this.IsLegacyNamesTooltipActive);
            }
        }

        internal static TraceOptionViewModel Instance
        {
            get
            {
                // The object is created on the first read and kept in the static field, so later
                // reads return that same object.
                return instance ?? (instance = new TraceOptionViewModel());
            }
        }
    }
}
