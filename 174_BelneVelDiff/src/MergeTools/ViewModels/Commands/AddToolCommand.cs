using System;
using JetBrains.Annotations;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Adds new tool.
    /// </summary>
    public class AddToolCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The external tools option view model.
        /// </summary>
        private readonly ExternalToolsOptionViewModel externalToolsOptionViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddToolCommand"/> class.
        /// </summary>
        /// <param name="externalToolsOptionViewModel">
        /// The external tools option view model.
        /// </param>
        public AddToolCommand(
            [NotNull] ExternalToolsOptionViewModel externalToolsOptionViewModel)
        {
            if(externalToolsOptionViewModel == null)
            {
                throw new ArgumentNullException("externalToolsOptionViewModel");
            }

            this.externalToolsOptionViewModel = externalToolsOptionViewModel;
        }

        /// <summary>
        /// Adds a new tool to the list of tools.
        /// </summary>
        public override void Execute()
        {
            // A new tool starts active, gets a generated name and takes the type of the list
            // currently shown. Its program and extensions are left for the user to fill in.
            var toolConfigurationAdapter =
                new ExternalToolConfigurationAdapter(
                    new ExternalTool
                    {
                        DisplayName = externalToolsOptionViewModel.GetNewExternalToolName(),
                        IsActive = true,
                        ExternalToolType = externalToolsOptionViewModel.ExternalToolType
                    });

            externalToolsOptionViewModel.ToolConfigurations.Add(toolConfigurationAdapter);
            // The new tool is selected right away so its settings can be edited immediately.
            externalToolsOptionViewModel.SelectedTool = toolConfigurationAdapter;
        }
    }
}
