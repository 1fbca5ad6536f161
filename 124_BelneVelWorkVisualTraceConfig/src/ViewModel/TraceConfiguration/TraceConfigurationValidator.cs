namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.ResourceAccess;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using OperationContracts;
    using Util;

    /// <summary>
    /// Builds one message listing every problem in the trace setup shown in the view models; an
    /// empty string means it is valid.
    /// </summary>
    public class TraceConfigurationValidator : ITraceConfigurationValidator
    {
        /// <summary>
        /// Private member var to store the trace configuration view model.
        /// </summary>
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;

        /// <summary>
        /// private member variable to store resources.
        /// </summary>
        private readonly IIndexedResourceAccessor resourceAccessor;

        /// <summary>
        /// Gets the trace config validator.
        /// </summary>
        /// <param name="traceConfigurationViewModel">Trace configuration Viewmodel instance</param>
        /// <param name="resourceAccessor">Resource accessor instance.</param>
        public TraceConfigurationValidator([NotNull]ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull]IIndexedResourceAccessor resourceAccessor)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel must not be null.");
            }

            if (resourceAccessor == null)
            {
                throw new ArgumentNullException("resourceAccessor must not be null.");
            }
            
            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.resourceAccessor = resourceAccessor;
        }

        /// <inheritdoc />
        public string Validate()
        {
            var triggerPageVm = traceConfigurationViewModel.TriggerPageVM;

            var ioPageVm = traceConfigurationViewModel.IOPageVM;

            var userViewPageVm = traceConfigurationViewModel.UserViewPageVM;
            var messages = new List<string>();
            messages.AddRange(ValidateTriggers(triggerPageVm));
            messages.AddRange(ValidateChannels(ioPageVm, userViewPageVm));
            // The header text is put first only when at least one problem was found.
            if (messages.Any())
            {
                var faultyResourceData = resourceAccessor.Strings[Constants.FaultyContent];                
                messages.Insert(0, faultyResourceData);
            }

            // Each message after the first starts on a new line with "- ", giving a bulleted list
            // under the header.
            var seperator = string.Format("{0}- ", Environment.NewLine);

            return messages.Any() ? string.Join(seperator, messages.ToArray()) : string.Empty;
        }

        /// <summary>
        /// Validates trigger page for form validation.
        /// </summary>
        /// <param name="triggerPageVM">The trigger page view model</param>
        /// <returns>error message</returns>
        private IEnumerable<string> ValidateTriggers(ITriggerPageViewModel triggerPageVM)
        {
           
            // At least one feature trigger must be selected across all trigger groups.
            if (triggerPageVM.GroupedSelectedTriggers.SelectMany(g => g.FeatureTriggerAdapters).ToList().Count == 0)
            {
                yield return resourceAccessor.Strings[Constants.TriggerInValid];
            }
        }

        /// <summary>
        /// Validates io pages and user view pages for valid channel selection.
        /// </summary>
        /// <param name="ioPageVM"> Io page view model instance</param>
        /// <param name="userPageVM">User page view model instance </param>
        /// <returns>error message</returns>
        private IEnumerable<string> ValidateChannels(IIOPageViewModel ioPageVM, IUserPageViewModel userPageVM)
        {
            // check for other channels
            if (ioPageVM.IOChannels.Count == 0 && !userPageVM.HasSelectedChannels)
            {
                // No IO channels and no user-view channels counts as having no channels at all;
                // the channel limit is only checked when some exist.
                yield return resourceAccessor.Strings[Constants.ModuleInValid];
            }
            else
            {
                int numberOfSelectedChannels = 0;
                // A grouped channel counts once per instance, or once if it has no instances, e.g.
                // one with 4 instances plus one without adds 5.
                userPageVM.GroupedSelectedChannels.ForEach(
                    channel => { numberOfSelectedChannels += channel.Instances.Any() ? channel.Instances.Count : 1; });

                ioPageVM.IOChannels.ForEach(ioChannel => { numberOfSelectedChannels += ioChannel.NumChannels; });
                // The limit is inclusive: exactly MaxNumberOfChannels still passes.
                if (numberOfSelectedChannels > Constants.MaxNumberOfChannels)
                {
                    yield return string.Format(Properties.Resources.MaxChannelNumberExceeded, Constants.MaxNumberOfChannels);
                }
            }
        }        
    }
}
