/*
 * Event data naming an axis by index and saying whether monitoring on it is now active; both
 * values are fixed in the constructor and read-only afterwards.
 */
using System;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public class AxisMonitoringChangedEventArgs : EventArgs
    {
        #region Constructors

        [ExcludeFromAutomaticTest]
        public AxisMonitoringChangedEventArgs(uint axisIndex, bool monitoringActive)
        {
            AxisIndex = axisIndex;
            MonitoringActive = monitoringActive;
        }

        #endregion

        #region Properties

        public uint AxisIndex { get; }

        public bool MonitoringActive { get; }

        #endregion
    }
}
