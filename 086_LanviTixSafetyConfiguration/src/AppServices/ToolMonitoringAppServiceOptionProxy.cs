/*
 * Wraps the tool monitoring service and lets changes through only when a safety option package on
 * the controller allows them. CollabSpeed permits every tool, while CollabBase permits only tool
 * 1; reads pass through without any check. Tool events are forwarded by subscribing callers
 * directly to the wrapped service's events. When a controller's option packages change, except for
 * mere updates, it deletes active tools that are no longer permitted, adds tool 1 again if
 * permitted, and only then raises its own SafetyOptionsChanged. For example, with only CollabBase
 * installed and tools 1 and 2 active, tool 2 is deleted and AddTool(1) is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IToolMonitoringAppServiceOptionProxy))]
    public class ToolMonitoringAppServiceOptionProxy
        : IToolMonitoringAppServiceOptionProxy
    {
        #region Fields

        /// <summary>
        /// The wrapped service that performs every tool operation once the option check passes.
        /// </summary>
        private readonly IToolMonitoringAppService coreService;

        /// <summary>
        /// Subscribed to in the constructor for the lifetime of this proxy.
        /// </summary>
        private readonly ISafetyOptionProvider optionManager;

        #endregion // Fields

        #region CTor

        [ImportingConstructor]
        public ToolMonitoringAppServiceOptionProxy(
            [Import(typeof(ISafetyOptionProvider))]
            ISafetyOptionProvider optionManager,
            [Import(typeof(IToolMonitoringAppService))]
            IToolMonitoringAppService coreService
        )
        {
            this.optionManager = optionManager;
            this.coreService = coreService;
            this.optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        #endregion // CTor

        #region IToolMonitoringAppService
        /// <summary>
        /// Unlike the tool events, this one is raised by the proxy itself, after its cleanup in
        /// OnSafetyOptionsChanged.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <summary>
        /// Handlers are attached to the wrapped service, so the sender they see is whatever that
        /// service passes.
        /// </summary>
        public event EventHandler<ToolEventArgs> ToolActivationChanged
        {
            add => this.coreService.ToolActivationChanged += value;
            remove => this.coreService.ToolActivationChanged -= value;
        }
        public event EventHandler<ToolEventArgs> ToolAdded
        {
            add => this.coreService.ToolAdded += value;
            remove => this.coreService.ToolAdded -= value;
        }
        public event EventHandler<ToolEventArgs> ToolDeleted
        {
            add => this.coreService.ToolDeleted += value;
            remove => this.coreService.ToolDeleted -= value;
        }
        public event EventHandler<ToolEventArgs> ToolNameChanged
        {
            add => this.coreService.ToolNameChanged += value;
            remove => this.coreService.ToolNameChanged -= value;
        }
        public event EventHandler<ToolEventArgs> ToolTcpChanged
        {
            add => this.coreService.ToolTcpChanged += value;
            remove => this.coreService.ToolTcpChanged -= value;
        }

        public void AddTool(string controllerId)
        {
            // The check targets the tool that the parameterless add would pick, not a caller-given
            // number.
            if (!EvaluateToolCanBeAdded(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.AddTool(controllerId);
        }

        public void AddTool(uint toolNumber, string controllerId)
        {
            // Only the tool number and the installed packages matter; whether the tool exists is
            // left to the wrapped service.
            if (!EvaluateOption(toolNumber, controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.AddTool(toolNumber, controllerId);
        }

        public void DeleteTool(uint toolNumber, string controllerId)
        {
            if (!EvaluateOption(toolNumber, controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.DeleteTool(toolNumber, controllerId);
        }

        /// <summary>
        /// Reads are not gated, so tools stay visible even when no package permits changing them.
        /// </summary>
        public IEnumerable<ISafetyToolDtoWithValueObjects> GetActiveToolDtos(string controllerId)
        {
            var tools = this.coreService.GetActiveToolDtos(controllerId);
            return tools;
        }

        public ISafetyToolDtoWithValueObjects GetToolDto(uint toolNumber, string controllerId)
        {
            var tool = this.coreService.GetToolDto(toolNumber, controllerId);
            return tool;
        }

        public IEnumerable<ISafetyToolDtoWithValueObjects> GetToolDtos(string controllerId)
        {
            var tools = this.coreService.GetToolDtos(controllerId);
            return tools;
        }

        public void RenameTool(string name, uint toolNumber, string controllerId)
        {
            if (!EvaluateOption(toolNumber, controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.RenameTool(name, toolNumber, controllerId);
        }

        public void SetTcp(double x, double y, double z, uint toolNumber, string controllerId)
        {
            if (!EvaluateOption(toolNumber, controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.SetTcp(x, y, z, toolNumber, controllerId);
        }

        public void SetToolActivation(bool active, uint toolNumber, string controllerId)
        {
            if (!EvaluateOption(toolNumber, controllerId))
            {
                throw new NotSupportedByOptionException(
                    "ToolMonitoring is only supported by SafeOperation option package");
            }
            this.coreService.SetToolActivation(active, toolNumber, controllerId);
        }

        #endregion // IToolMonitoringAppService

        #region Methods

        /// <summary>
        /// Evaluates if the SafeOperation option package
        /// or the base package is installed.
        /// </summary>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>True if a valid option package is installed.</returns>
        public bool EvaluateOption(string controllerId)
        { 
            // Either package suffices here, with no limit on the tool number.
            return this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.CollabSpeed, controllerId) 
                   || this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.CollabBase, controllerId);
        }

        /// <summary>
        /// Evaluates if the SafeOperation option package is installed. 
        /// or the base package is installed additionally the tool number is 1.
        /// </summary>
        /// <param name="toolNumber">The number of the tool</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>True if a valid option package is installed.</returns>
        public bool EvaluateOption(uint toolNumber, string controllerId)
        {
            // && binds tighter than ||, so this reads CollabSpeed || (toolNumber == 1 &&
            // CollabBase). With only CollabBase installed, tool 1 passes and tool 2 fails.
            return this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.CollabSpeed, controllerId)
                   || toolNumber == 1 && this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.CollabBase, controllerId);
        }

        private bool EvaluateToolCanBeAdded(string controllerId)
        {
            // Uses the same first-sphere-less rule as ToolMonitoringAppService.AddTool(string), so
            // the tool checked here is the one that method would extend.
            var toolWithoutSpheres = this.coreService.GetToolDtos(controllerId)
                .FirstOrDefault(tool => !tool.Spheres.Any());
            // False when every tool already has spheres, which makes AddTool(string) throw the
            // option exception in that case too.
            return toolWithoutSpheres != null && EvaluateOption(toolWithoutSpheres.ToolNumber, controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Option updates leave the tool set unchanged; only other option changes trigger the
            // cleanup below.
            if (e.IsUpdate)
            {
                return;
            }

            var controllerId = e.ControllerId;
            var oldTools = this.coreService.GetActiveToolDtos(controllerId);
            // Keeps the active tools the current packages no longer permit; with CollabSpeed
            // installed, this is empty.
            var obsoleteTools = oldTools.Where(tool => !EvaluateOption(tool.ToolNumber, controllerId));

            foreach (var tool in obsoleteTools)
            {
                this.coreService.DeleteTool(tool.ToolNumber, controllerId);
            }

            // Re-adds tool 1 whenever either package is installed, so it is announced again after
            // an option change.
            if (EvaluateOption(1, controllerId))
            {
                this.coreService.AddTool(1, controllerId);
            }

            // Raised last, so handlers that query tools already see the set adjusted by the
            // deletions and re-add above.
            this.SafetyOptionsChanged?.Invoke(sender, e);
        }
        #endregion // Methods
    }
}
