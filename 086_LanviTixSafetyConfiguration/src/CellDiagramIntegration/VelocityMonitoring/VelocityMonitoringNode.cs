/*
 * Represents the velocity-monitoring entry of a controller's safety tree. It only stores its
 * controller ID and supplies a fixed resource name, sort order and icon path; it adds no other
 * behaviour of its own.
 */
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.VelocityMonitoring
{
    public class VelocityMonitoringNode : SafetyNodeBase, IVelocityMonitoringDesignator
    {
        private const string IconFileName = "monitoring_speed";

        public VelocityMonitoringNode(string controllerId)
        {
            ControllerId = controllerId;
        }

        public string ControllerId { get; }
        public override string Name => Resources.VelocityMonitoring;
        public override uint Order => SafetyNodeOrder.VelocityMonitoring.Value;
        public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";
    }
}
