/*
 * Builds and keeps current a text that tells, for one tool on one controller, how many
 * collision-sphere slots are still free on the tool and on the controller. The constructor stores
 * the tool number, the controller id and both services. It then attaches handlers for sphere
 * added, sphere deleted and tool name changed, and computes the text once. Each handler ignores
 * events for other tools or controllers and recomputes the whole text for its own. Dispose
 * detaches all three handlers; until it is called, the services' events keep references to this
 * instance.
 */
namespace LanviTix.SafetyConfiguration.UI.Tools
{
    using System;

    using Caliburn.Micro;

    using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
    using LanviTix.SafetyConfiguration.UI.Properties;

    /// <summary>
    ///     Pool info view model
    /// </summary>
    public sealed class SpherePoolInfoViewModel : PropertyChangedBase, IDisposable
    {
        private readonly string controllerId;

        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;

        private readonly uint toolNumber;

        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;

        private string displayText;

        /// <summary>
        /// The text is computed at the end of construction, so DisplayText already holds a value
        /// when the instance is handed out.
        /// </summary>
        public SpherePoolInfoViewModel(
            uint toolNumber,
            string controllerId,
            IToolMonitoringAppServiceOptionProxy toolsAppService,
            IToolMonitoringSpheresAppServiceOptionProxy spheresAppService)
        {
            this.toolNumber = toolNumber;
            this.controllerId = controllerId;
            this.toolsAppService = toolsAppService;
            this.spheresAppService = spheresAppService;

            // Adding and deleting a sphere both change the tool's sphere count, so one handler
            // serves both events.
            this.spheresAppService.SphereDeleted += this.SpheresAppServiceSphereListChanged;
            this.spheresAppService.SphereAdded += this.SpheresAppServiceSphereListChanged;
            this.toolsAppService.ToolNameChanged += this.AppService_ToolNameChanged;

            this.UpdateSpherePoolInfo();
        }

        public string DisplayText
        {
            get => this.displayText;
            private set
            {
                this.displayText = value;
                this.NotifyOfPropertyChange(() => this.DisplayText);
            }
        }

        /// <summary>
        ///     Remove event listeners
        /// </summary>
        public void Dispose()
        {
            this.spheresAppService.SphereDeleted -= this.SpheresAppServiceSphereListChanged;
            this.spheresAppService.SphereAdded -= this.SpheresAppServiceSphereListChanged;
            this.toolsAppService.ToolNameChanged -= this.AppService_ToolNameChanged;
        }

        private void AppService_ToolNameChanged(object sender, ToolEventArgs e)
        {
            // Both the tool number and the controller id must match; the same tool number on
            // another controller is ignored.
            if (e.ToolNumber.Equals(this.toolNumber) && e.ControllerId.Equals(this.controllerId))
            {
                this.UpdateSpherePoolInfo();
            }
        }

        private void SpheresAppServiceSphereListChanged(object sender, SphereEventArgs e)
        {
            if (e.ToolNumber.Equals(this.toolNumber) && e.ControllerId.Equals(this.controllerId))
            {
                this.UpdateSpherePoolInfo();
            }
        }

        private void UpdateSpherePoolInfo()
        {
            // When the sphere option is not available for this controller, the text is cleared and
            // no tool data is read.
            if (!this.spheresAppService.EvaluateOption(this.controllerId))
            {
                this.DisplayText = string.Empty;
                return;
            }

            var tool = this.toolsAppService.GetToolDto(this.toolNumber, this.controllerId);
            // If the tool is not found, DisplayText keeps its previous value, which before the
            // first successful update is null.
            if (tool == null)
            {
                return;
            }

            // Free slots on the tool are the per-tool maximum minus the tool's current spheres;
            // for example, a maximum of 4 with 1 sphere gives 3.
            var slotsAvailableForTool =
                this.spheresAppService.MaxSpheresPerTool(this.controllerId)
                - (uint)tool.Spheres.Count;
            // The format arguments go in order 0 to 4: tool name, free slots on the tool, per-tool
            // maximum, free slots on the controller, and per-controller maximum.
            this.DisplayText = string.Format(
                Resources.SpherePoolInfoForTool,
                tool.Name,
                slotsAvailableForTool,
                this.spheresAppService.MaxSpheresPerTool(this.controllerId),
                this.spheresAppService.CountFreeSphereSlots(this.controllerId),
                this.spheresAppService.MaxSphereCountPerController(this.controllerId));
        }
    }
}
