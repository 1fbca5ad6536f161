/*
 * Cell diagram node for axis monitoring of one controller, supplying a localized name, sort order
 * and SVG icon path to SafetyNodeBase.
 */
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.AxisMonitoring
{
    public class AxisMonitoringNode : SafetyNodeBase, IAxisMonitoringDesignator
    {
        private const string IconFileName = @"monitoring_axes";

        public AxisMonitoringNode(string controllerId)
        {
            ControllerId = controllerId;
        }

        public string ControllerId { get; }

        public override string Name => Resources.AxisMonitoring;

        public override uint Order => SafetyNodeOrder.AxisMonitoring.Value;

        /// <summary>
        /// Yields "&lt;namespace designation&gt;/monitoring_axes".
        /// </summary>
        public override string SvgIconName => $"{SvgIconNamespaceDesignation}/{IconFileName}";
    }
}
