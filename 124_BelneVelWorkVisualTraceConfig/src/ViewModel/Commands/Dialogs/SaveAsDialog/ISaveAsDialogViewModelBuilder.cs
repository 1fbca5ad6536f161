using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    /// <summary>
    /// Builder class for the save as dialog view model. 
    /// </summary>
    public interface ISaveAsDialogViewModelBuilder
    {
        /// <summary>
        /// Builds the view model.
        /// </summary>
        /// <param name="configurationSources">The configuration sources.</param>
        /// <param name="existingDisplayNames">The existing display names.</param>
        /// <param name="loadedConfigurationContainer">The loaded configuration container that contains the trace config and trace feature object.</param>
        /// <param name="serviceProvider">Gives access to service instances.</param>
        /// <returns>
        /// Returns the build <see cref="ISaveAsDialogViewModel"/>
        /// </returns>
        ISaveAsDialogViewModel CreateViewModel(IEnumerable<ConfigurationSource> configurationSources, IEnumerable<string> existingDisplayNames, ConfigurationContainer loadedConfigurationContainer, ITraceConfigurationServiceProvider serviceProvider);
    }
}
