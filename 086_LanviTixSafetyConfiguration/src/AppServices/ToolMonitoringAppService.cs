/*
 * Manages the safety tool models of each controller, which it always reads from the tool data
 * provider and never caches. A tool counts as active when it has at least one sphere. Adding a
 * tool gives a sphere-less dynamic tool its first sphere, and deleting one resets it to defaults.
 * Each change raises a matching event: the tool's DTO is the sender (except on delete) and a
 * ToolEventArgs carries the controller and tool number. Rename and TCP events also carry the
 * result of validating the tool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IToolMonitoringAppService))]
    public class ToolMonitoringAppService
        : IToolMonitoringAppService
    {
        #region Fields

        /// <summary>
        /// The only source of tool models; every lookup below goes through it.
        /// </summary>
        private readonly ISafetyToolDataProvider toolModelProvider;

        #endregion //Fields

        #region CTor
        [ImportingConstructor]
        public ToolMonitoringAppService(
            [Import(typeof(ISafetyToolDataProvider))]
            ISafetyToolDataProvider toolModelProvider)
        {
            this.toolModelProvider = toolModelProvider;
        }
        #endregion //CTor

        #region IToolMonitoringAppService

        public event EventHandler<ToolEventArgs> ToolActivationChanged;

        public event EventHandler<ToolEventArgs> ToolAdded;

        public event EventHandler<ToolEventArgs> ToolDeleted;

        public event EventHandler<ToolEventArgs> ToolNameChanged;

        public event EventHandler<ToolEventArgs> ToolTcpChanged;

        // the user controller doesn't have to know, that the collab controller handles two tools (User and Robot Tool)
        public void AddTool(string controllerId)
        {
            // Picks the first tool with no spheres, in provider order. If that tool is not an
            // IDynamicSafetyTool, the cast yields null and the call does nothing, even when a
            // later sphere-less tool is dynamic.
            var toolModel = GetToolModels(controllerId)
                .FirstOrDefault(tool => tool.Spheres.Count.Equals(0)) as IDynamicSafetyTool;

            if (toolModel is null)
            {
                return;
            }

            // The first sphere is what makes the tool count as active in GetActiveToolDtos.
            toolModel.AddSphere();

            this.ToolAdded?.Invoke(
                toolModel.AsDto(),
                new ToolEventArgs(controllerId, toolModel.ToolNumber));
        }

        public void AddTool(uint toolNumber, string controllerId)
        {
            // The pattern covers both a missing tool and a tool that is not dynamic; either way
            // the call returns silently without raising ToolAdded.
            if (GetToolModel(toolNumber, controllerId) is not IDynamicSafetyTool toolModel)
            {
                return;
            }
            
            // Tool 1 never gets a sphere here and only has ToolAdded raised for it. Other tools
            // get a sphere only if they have none, so calling this twice for tool 2 still leaves
            // one sphere.
            if (toolNumber != 1)
            {
                if (toolModel.Spheres.Count.Equals(0))
                {
                    toolModel.AddSphere();
                }
            }

            this.ToolAdded?.Invoke(
                toolModel.AsDto(),
                new ToolEventArgs(controllerId, toolModel.ToolNumber));
        }

        public void DeleteTool(uint toolNumber, string controllerId)
        {
            // Same first-match-by-number lookup as GetToolModel.
            var toolModel = GetToolModels(controllerId)
                .FirstOrDefault(tm => tm.ToolNumber.Equals(toolNumber));

            if (toolModel is null)
            {
                // Unlike AddTool, a missing tool here is an error rather than a silent return.
                throw new ArgumentException("Required tool doesn't exist.");
            }

            (toolModel as IDynamicSafetyTool)?.ResetToDefaults();

            // Raised even for a non-dynamic tool that was not reset. The sender is null here,
            // where the other events pass the tool DTO.
            this.ToolDeleted?.Invoke(null,new ToolEventArgs(controllerId, toolNumber));
        }

        public IEnumerable<ISafetyToolDtoWithValueObjects> GetActiveToolDtos(string controllerId)
        {
            // Active means at least one sphere; a tool reset by DeleteTool drops out of this list
            // only if its reset leaves no spheres.
            var toolModels = GetToolModels(controllerId)
                .Where(tm => tm.Spheres.Count > 0);
            return toolModels.Select(tm => tm.AsDto());
        }

        public ISafetyToolDtoWithValueObjects GetToolDto(uint toolNumber, string controllerId)
        {
            var toolModel = GetToolModel(toolNumber, controllerId);
            return toolModel.AsDto();
        }

        public IEnumerable<ISafetyToolDtoWithValueObjects> GetToolDtos(string controllerId)
        {
            var toolModels = GetToolModels(controllerId);
            return toolModels.Select(tm => tm.AsDto());
        }

        public void RenameTool(string name, uint toolNumber, string controllerId)
        {
            var toolModel = GetToolModel(toolNumber, controllerId);

            if (toolModel is null)
            {
                throw new ArgumentException("Required tool doesn't exist.");
            }
            // The name is stored before validation; an invalid name is not rejected but reported
            // through the event's validation result.
            toolModel.NameValue.CurrentValue = name;
            this.ToolNameChanged?.Invoke(toolModel.AsDto(),
                new ToolEventArgs(controllerId, toolNumber, toolModel.Validate()));
        }

        public void SetTcp(double x, double y, double z, uint toolNumber, string controllerId)
        {
            var toolModel = GetToolModel(toolNumber, controllerId);

            if (toolModel is null)
            {
                throw new ArgumentException("Required tool doesn't exist.");
            }
            // Invariant culture keeps '.' as the decimal separator, so 12.5 is stored as "12.5"
            // even under a culture that would write "12,5".
            toolModel.TcpX.CurrentValue = x.ToString(CultureInfo.InvariantCulture);
            toolModel.TcpY.CurrentValue = y.ToString(CultureInfo.InvariantCulture);
            toolModel.TcpZ.CurrentValue = z.ToString(CultureInfo.InvariantCulture);
            this.ToolTcpChanged?.Invoke(toolModel.AsDto(),
                new ToolEventArgs(controllerId, toolNumber, toolModel.Validate()));
        }

        public void SetToolActivation(bool active, uint toolNumber, string controllerId)
        {
            var toolModel = GetToolModel(toolNumber, controllerId);

            if (toolModel is null)
            {
                throw new ArgumentException("Required tool doesn't exist.");
            }
            toolModel.Activation.CurrentBoolValue = active;
            this.ToolActivationChanged?.Invoke(toolModel.AsDto(),
                new ToolEventArgs(controllerId, toolNumber));
        }

        #endregion //IToolMonitoringAppService

        #region Handling Models

        /// <summary>
        /// Returns the tool model with the specific tool number for a specific controller.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>The tool model.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="controllerId" /> is null.</exception>
        private ISafetyTool GetToolModel(uint toolNumber, string controllerId)
        {
            // If several tools share a number, the first one returned by the provider wins.
            var toolModel = GetToolModels(controllerId)
                .FirstOrDefault(tm => tm.ToolNumber.Equals(toolNumber));
            return toolModel;
        }

        /// <summary>
        /// Returns all tool models for a specific controller.
        /// </summary>
        /// <param name="controllerId">The id of the controller.</param>
        /// <returns>An enumerable of all tool models.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="controllerId" /> is null.</exception>
        private IEnumerable<ISafetyTool> GetToolModels(string controllerId)
        {
            // The null-conditional yields null when the provider has no tool data for the
            // controller.
            return this.toolModelProvider.GetToolData(controllerId)?.Tools;
        }

        #endregion //Methods
    }
}
