/*
 * Read-only description of one axis for slider views: identity, robot and controller, coupling,
 * hardware and software position limits, current position and unit. It also exposes change
 * notification and disposal.
 */
using System;
using System.ComponentModel;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.AxisSliders
{
    public interface IAxisSlider : INotifyPropertyChanged, IDisposable
    {
        uint AxisId { get; }

        int AxisInterpolatorNumber { get; }

        string AxisName { get; }

        string ControllerId { get; }

        ILockCondition CouplingGroupLock { get; }

        uint CouplingGroupNumber { get; }

        double CurrentPosition { get; }

        double HardwareMaxPosition { get; }

        double HardwareMinPosition { get; }

        bool IsCouplingAxis { get; }

        bool IsLinearAxis { get; }

        bool IsSimulatedAxis { get; }

        string PositionUnit { get; }

        string RobotName { get; }

        double SoftwareMaxPosition { get; }

        double SoftwareMinPosition { get; }
    }
}
