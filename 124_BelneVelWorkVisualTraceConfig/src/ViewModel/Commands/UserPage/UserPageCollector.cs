namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using System;
    using System.Linq;
    using Adapters;
    using Contracts;
    using CoreUtil.Windows.Input;
    using DataContracts.Model.Configuration;
    using JetBrains.Annotations;
    using TraceConfiguration.OperationContracts;
    using CoreUtil.ExtensionMethods;

    /// <summary>
    /// Collector for the user page. Responsible for taking the stuff the user has selected in the user page view and
    /// collecting it into the trace configuration.
    /// </summary>
    public class UserPageCollector : ITraceConfigurationCollector
    {
        private readonly IUserPageViewModel userPageViewModel;

        /// <summary>
        /// Creates a new instance of <see cref="UserPageCollector"/>.
        /// </summary>
        /// <param name="userPageViewModel">The user page view model.</param>
        public UserPageCollector([NotNull] IUserPageViewModel userPageViewModel)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(userPageViewModel));
            }

            this.userPageViewModel = userPageViewModel;
        }

        /// <summary>
        /// Collects all the stuff the user has selected in the user page view.
        /// </summary>
        /// <param name="traceConfiguration">The trace configuration that should be filled with information
        /// from the user page view model.</param>
        public void Collect(TraceConfiguration traceConfiguration)
        {
            if (traceConfiguration == null)
            {
                throw new ArgumentNullException(nameof(traceConfiguration));
            }

            // With no selected channels the configuration is left as it was.
            if (!this.userPageViewModel.HasSelectedChannels)
            {
                return;
            }

            // Channels are processed in ascending ID so channel ids are added to each module in a
            // predictable order.
            foreach (var selectedChannel in this.userPageViewModel.GroupedSelectedChannels.SelectMany(c => c.ChannelDetails).OrderBy(c => c.ID))
            {
                if (selectedChannel.Instances != null && selectedChannel.Instances.Any())
                {
                    // if a module is instanced we append all possible indices to module name and create a multiple modules
                    foreach (var instanceId in selectedChannel.Instances)
                    {
                        // Each instance becomes its own module named "<ModuleName>#<instanceId>",
                        // e.g. "Axis" with instances 1 and 2 gives "Axis#1" and "Axis#2".
                        var moduleNameWithIndex = "{0}{1}{2}".FormatInvariant(selectedChannel.ModuleName, "#", instanceId);
                        AddChannelToModule(traceConfiguration, moduleNameWithIndex, selectedChannel.ID, selectedChannel.Rate);
                    }
                }
                else if (selectedChannel.StartID != -1 && selectedChannel.EndID != -1)
                {
                    // expand channel range by calculating its current channel identifier
                    for (int i = selectedChannel.StartID; i <= selectedChannel.EndID; i++)
                    {
                        // StartID and EndID are 1-based offsets from ID, e.g. ID 10, StartID 1,
                        // EndID 3 adds channels 10, 11 and 12.
                        int channelId = selectedChannel.ID + i - 1;

                        AddChannelToModule(traceConfiguration, selectedChannel.ModuleName, channelId, selectedChannel.Rate);
                    }
                }
                else
                {
                    // if it is a non instanced module we simply collect each channelId and rate for it
                    AddChannelToModule(traceConfiguration, selectedChannel.ModuleName, selectedChannel.ID, selectedChannel.Rate);
                }
            }
        }

        private static void AddChannelToModule(TraceConfiguration traceConfiguration, string moduleName, int channelId, double rate)
        {
            // Modules are matched by exact, case-sensitive name.
            var module = traceConfiguration.Modules.Module.FirstOrDefault(m => m.Name == moduleName);
            
            if (module == null)
            {
                // A new module takes the rate of the first channel added to it; later channels
                // with another rate do not change it.
                module = new Module { Name = moduleName, Rate = rate };
                traceConfiguration.Modules.Module.Add(module);
            }

            // collect all desired channels and omit duplicates which maybe occurred due to call on AddChannelToModule for each sample rate
            if (module.Channel == null)
            {
                module.Channel = new System.Collections.Generic.List<int>();
            }

            // Keeps the channel list free of duplicates when the same id reaches one module more
            // than once.
            if (!module.Channel.Contains(channelId))
            {
                module.Channel.Add(channelId);
            }
        }
    }
}
