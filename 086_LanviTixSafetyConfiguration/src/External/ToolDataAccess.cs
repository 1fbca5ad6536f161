/*
 * Reads a controller's safety tools from the framework's dynamic tool model and turns them into
 * read-only snapshots, forwarding the model's change notifications as ToolDataChanged. Each
 * GetTools enumeration moves the event subscriptions to the requested controller's model, so only
 * the controller queried most recently raises change events. Dispose removes the subscriptions
 * from that last model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.External
{
    [Export(typeof(IToolDataAccess))]
    internal sealed class ToolDataAccess : IToolDataAccess, IDisposable
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkAccess;
        /// <summary>
        /// Holds the model currently subscribed to. It is null until GetTools is first enumerated
        /// and is replaced by each later enumeration.
        /// </summary>
        private IDynamicSafetyToolData toolMonitoringModel;

        [ImportingConstructor]
        public ToolDataAccess([Import(typeof(ISyritiaFrameworkDataAccess))]
                              ISyritiaFrameworkDataAccess syritiaFrameworkAccess)
        {
            this.syritiaFrameworkAccess = syritiaFrameworkAccess;
        }

        /// <summary>
        /// Raised with null event args, so handlers learn that something changed but not what.
        /// </summary>
        public event EventHandler ToolDataChanged;

        public void Dispose()
        {
            if (this.toolMonitoringModel != null)
            {
                this.UnSubscribeFromChangeEvents();
            }
        }

        /// <summary>
        /// Because this is an iterator, none of the body runs until the result is enumerated. The
        /// null check, the model switch and the subscriptions all happen at that point, and again
        /// on every new enumeration.
        /// </summary>
        public IEnumerable<ISafetyToolDto> GetTools(string controllerName)
        {
            if (controllerName == null)
            {
                throw new ArgumentNullException(nameof(controllerName));
            }

            var safetyConfigAccess = this.syritiaFrameworkAccess.GetSafetyConfigDataAccess(controllerName);

            // The old subscriptions are removed first, so a repeated query, even for the same
            // controller, does not attach the handler twice and raise duplicate events.
            if (this.toolMonitoringModel != null)
            {
                this.UnSubscribeFromChangeEvents();
            }

            // The tool data is cast to the dynamic type; an object of any other type throws
            // InvalidCastException here.
            this.toolMonitoringModel = (IDynamicSafetyToolData)safetyConfigAccess.ToolData;
            this.SubscribeToChangeEvents();

            foreach (var model in this.toolMonitoringModel.Tools)
            {
                yield return CreateToolDto(model);
            }
        }

        private static ISafetyToolSphereDto CreateSphereDto(IDynamicSafetyToolSphere sphereModel)
        {
            // Each model value is read once, so the DTO holds the numbers as they were at this
            // call.
            return new SafetyToolSphereDto(
                sphereNumber: sphereModel.LocalSphereNumber,
                name: sphereModel.Name,
                monitoringEnabled: sphereModel.MonitoringEnabled.CurrentBoolValue,
                centerX: sphereModel.CenterX.Value,
                centerY: sphereModel.CenterY.Value,
                centerZ: sphereModel.CenterZ.Value,
                radius: sphereModel.Radius.Value
            );
        }

        private static ISafetyToolDto CreateToolDto(ISafetyTool toolModel)
        {
            // The spheres are cast to the dynamic sphere type and mapped lazily; the SafetyToolDto
            // constructor materialises them.
            var spheres = toolModel.Spheres.Cast<IDynamicSafetyToolSphere>().Select(CreateSphereDto);
            return new SafetyToolDto(
                    toolNumber: toolModel.ToolNumber,
                    name: toolModel.Name,
                    activation: toolModel.Activation.CurrentBoolValue,
                    tcpX: toolModel.TcpX.Value,
                    tcpY: toolModel.TcpY.Value,
                    tcpZ: toolModel.TcpZ.Value,
                    spheres: spheres
                );
        }

        private void OnToolChanged(object sender, EventArgs e)
        {
            this.ToolDataChanged?.Invoke(this, null);
        }

        private void SubscribeToChangeEvents()
        {
            // Sphere changes are watched at pool level, while tools are watched property by
            // property; a tool added after this loop gets no handlers until GetTools runs again.
            this.toolMonitoringModel.SpherePool.SpheresChanged += this.OnToolChanged;
            foreach (var tool in this.toolMonitoringModel.Tools)
            {
                tool.Activation.ValueChanged += this.OnToolChanged;
                tool.NameValue.ValueChanged += this.OnToolChanged;
                tool.TcpX.ValueChanged += this.OnToolChanged;
                tool.TcpY.ValueChanged += this.OnToolChanged;
                tool.TcpZ.ValueChanged += this.OnToolChanged;
            }
        }

        private void UnSubscribeFromChangeEvents()
        {
            // This must mirror SubscribeToChangeEvents handler by handler, or handlers would stay
            // attached to the old model.
            this.toolMonitoringModel.SpherePool.SpheresChanged -= this.OnToolChanged;
            foreach (var tool in this.toolMonitoringModel.Tools)
            {
                tool.Activation.ValueChanged -= this.OnToolChanged;
                tool.NameValue.ValueChanged -= this.OnToolChanged;
                tool.TcpX.ValueChanged -= this.OnToolChanged;
                tool.TcpY.ValueChanged -= this.OnToolChanged;
                tool.TcpZ.ValueChanged -= this.OnToolChanged;
            }
        }
    }
}
