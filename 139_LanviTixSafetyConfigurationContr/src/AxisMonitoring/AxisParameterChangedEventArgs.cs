/*
 * Event data naming one axis of one controller, with optional validation results; the get-only
 * properties are assigned in a constructor.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    public class AxisParameterChangedEventArgs : EventArgs
    {
        public AxisParameterChangedEventArgs(uint axisId, string controllerId)
        {
            AxisId = axisId;
            ControllerId = controllerId;
        }
        
        public AxisParameterChangedEventArgs(uint axisId, string controllerId, IAxisMonitoringValidationInfo validationInfo)
        {
            AxisId = axisId;
            ControllerId = controllerId;
            ValidationInfo = validationInfo;
        }

        public uint AxisId { get; }

        public string ControllerId { get; }

        /// <summary>
        /// Null after the two-argument constructor, since only the three-argument one assigns it.
        /// </summary>
        public IAxisMonitoringValidationInfo ValidationInfo { get; }
    }
}
