/*
 * Exports a shared action item, named ExternalMergeToolCommand, that opens the external tools
 * configuration dialog for the tool type passed to it.
 */
using System.ComponentModel.Composition;
using BelneVel.AFApplicationCore;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels;
using LanviTix.WoVIntegration.MergeToolConfiguration.ViewModels;
using LanviTix.WoVIntegration.MergeToolConfiguration.Views;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.MergeToolConfiguration
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class ExternalMergeToolCommand : ActionItem<ExternalToolType>
    {
        /// <summary>
        /// Both base arguments are the class name, and that same string is the key the ribbon entry
        /// list and MergeToolsOptionsView use to find this command.
        /// </summary>
        [ImportingConstructor]
        public ExternalMergeToolCommand()
            : base(nameof(ExternalMergeToolCommand), nameof(ExternalMergeToolCommand))
        {
            this.canExecute = () => true;
            this.executeAction = this.ExecuteExternalMergeToolConfiguration;
        }

        private void ExecuteExternalMergeToolConfiguration(ExternalToolType externalToolType)
        {
            // Each run builds a new view model for the given type and a 600 by 360 dialog around
            // it.
            TheApplication.ShowWpfDialog(new ExternalToolsConfigDialog(new ExternalToolsConfigDialogViewModel(externalToolType))
            {
                Width = 600,
                Height = 360
            });
        }
    }
}
