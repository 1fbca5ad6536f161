using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// This class provides the plausibility checks for the tool data. <br/>
    /// Checks:
    /// <list type="bullet">
    /// <item>There is any active tool (safe operation required).</item>
    /// <item>The first tool is active (safe velocity monitoring).</item>
    /// <item>Available for customerinterface (side safety tools).</item>
    /// <item>Plausible MinimalSphereRadius (side safety tools).</item>
    /// <item>Active sphere (safe operation tools).</item>
    /// </list>
    /// </summary>
    public class ToolsPlausibility : IPlausibilityCheck
    {
        private readonly IToolsPlausibilityParameters evaluationParameters;

        /// <summary>
        /// The constructor for tool plausibility check class.
        /// </summary>
        /// <param name="toolEvaluationParameters">Data needed to check the plausibility.</param>
        public ToolsPlausibility(IToolsPlausibilityParameters toolEvaluationParameters)
        {
            if (toolEvaluationParameters == null)
            {
                throw new ArgumentNullException("toolEvaluationParameters");
            }

            evaluationParameters = toolEvaluationParameters;
        }

        /// <inheritdoc/>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();
            // Only active tools get the per-tool checks below; inactive tools are never examined.
            var activeTools = evaluationParameters.Tools.Where(tool => tool.Activation.CurrentBoolValue).ToList();
            AddActiveToolsRelatedPlausibilityErrorToErrorList(activeTools, errors);

            foreach (var currentTool in activeTools)
            {
                // The three checks run independently, so one tool can add several errors.
                IsAvailableForCustomerInterface(currentTool, errors);
                IsPlausibleMinimalSphereRadius(currentTool, errors);
                HasActiveSpheres(currentTool, errors);
            }

            return errors;
        }

        /// <summary>
        /// Both checks run only when the parameters are the concrete ToolsPlausibilityParameters;
        /// any other implementation adds nothing here.
        /// </summary>
        private void AddActiveToolsRelatedPlausibilityErrorToErrorList(List<ISafetyTool> activeTools, List<IPlausibilityResult> errors)
        {
            var toolParameters = evaluationParameters as ToolsPlausibilityParameters;
            if (toolParameters == null)
            {
                return;
            }

            // If safe velocity monitoring is also installed and no tool is active, both branches
            // fire and the same key is added twice.
            if (IsSafeOperationInstalled() && !IsAnyToolActive(activeTools))
            {
                var args = new PlausibilityErrorInfo("Plausi_Tools_NoActiveTool", string.Empty);
                errors.Add(new PlausibilityResult(args));
            }

            // Reads the first entry of the full tool list, not of the active ones.
            if (IsSafeVelocityMonitoringInstalled() && !IsFirstToolActive())
            {
                var args = new PlausibilityErrorInfo("Plausi_Tools_NoActiveTool", string.Empty);
                errors.Add(new PlausibilityResult(args));
            }
        }

        private bool IsAnyToolActive(List<ISafetyTool> activeTools)
        {
            return activeTools.Any();
        }

        private bool IsSafeOperationInstalled()
        {
            return evaluationParameters.SafeOperationInstalled;
        }

        private bool IsFirstToolActive()
        {
            // First() throws on an empty tool list, so Tools must contain at least one entry when
            // safe velocity monitoring is installed.
            return evaluationParameters.Tools.First().Activation.CurrentBoolValue;
        }

        private bool IsSafeVelocityMonitoringInstalled()
        {
            return evaluationParameters.SafeVelocityMonitoringInstalled;
        }

        private void HasActiveSpheres(ISafetyTool tool, IList<IPlausibilityResult> errors)
        {
            // Check all tools for enabled spheres
            if (tool.Spheres.Any(s => s.MonitoringEnabled.CurrentBoolValue))
            {
                return;
            }

            // There is an error for tools with spheres: error if all spheres are disabled
            var args = new PlausibilityErrorInfo("Plausi_Tools_ActiveSphereCount", tool.Name);
            errors.Add(new PlausibilityResult(args));
        }

        private void IsAvailableForCustomerInterface(ISafetyTool tool, IList<IPlausibilityResult> errors)
        {
            // Check available tools on customer interface
            if (tool.IsDefaultTool)
            {
                return;
            }

            if (evaluationParameters.IsFullSafetyCommunicationInterface)
            {
                return;
            }

            // There is an error for side safety tools if the communication is not full safety
            var args = new PlausibilityErrorInfo("Plausi_Tools_NotAvailableForCustomerInterface", tool.Name);
            errors.Add(new PlausibilityResult(args));
        }

        private void IsPlausibleMinimalSphereRadius(ISafetyTool tool, IList<IPlausibilityResult> errors)
        {
            // Disabled spheres are not checked against the minimum radius.
            var enabledSpheres = tool.Spheres.Where(sphere => sphere.MonitoringEnabled.CurrentBoolValue);

            foreach (var sphere in enabledSpheres)
            {
                // Check sphere radius of all tools
                if (sphere.Radius.Value < SafetyConfigConstants.MinimalToolSphereradius)
                {
                    // There is an error for tools with spheres: error if the radius is out of limits
                    var minRadius = FormatHelpers.ConcatValueUnit(SafetyConfigConstants.MinimalToolSphereradius, sphere.Radius.Unit);
                    var args = new PlausibilityErrorInfo("Plausi_Tools_MinSphereRadius", tool.Name, sphere.SphereName, minRadius);
                    errors.Add(new PlausibilityResult(args));
                }
            }
        }
    }
}
