/*
 * Writes the IO page's selected channels into a trace configuration as modules. Collect creates
 * the Modules container and its list when they are missing. LoadIoPageModules then groups the
 * channels by module name and reuses a module of that name already in the configuration, or
 * creates one. It appends the channel IDs the channel manager derives from each channel.
 */
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.Collectors
{
    public class IoPageCollector : ITraceConfigurationCollector
    {
        #region Fields

        private readonly IIOPageViewModel ioPageViewModel;

        private readonly IChannelManager channelManager;

        #endregion

        #region Constructor and Destructor

        public IoPageCollector([NotNull]IIOPageViewModel ioPageViewModel, IChannelManager channelManager)
        {
            if (ioPageViewModel == null)
            {
                throw new System.ArgumentNullException("ioPageViewModel");
            }

            this.ioPageViewModel = ioPageViewModel;
            this.channelManager = channelManager;
        }

        #endregion

        #region ITraceConfigurationCollector

        public void Collect(BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration traceConfiguration)
        {
            // A null configuration is rejected even when there are no channels to write.
            if (traceConfiguration == null)
            {
                throw new System.ArgumentNullException("traceConfiguration");
            }

            // With no IO channels, the configuration is left untouched, including a null Modules.
            if (this.ioPageViewModel.IOChannels == null || !this.ioPageViewModel.IOChannels.Any())
            {
                return;
            }

            if (traceConfiguration.Modules == null)
            {
                traceConfiguration.Modules = new Modules();
            }

            if (traceConfiguration.Modules.Module == null)
            {
                traceConfiguration.Modules.Module = new System.Collections.Generic.List<Module>();
            }

            this.LoadIoPageModules(traceConfiguration);
        }

        private void LoadIoPageModules(BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration traceConfiguration)
        {
            // Distinct keeps first-appearance order: channels of modules A, B, A produce modules A
            // then B.
            var ioPageModuleNames = this.ioPageViewModel.IOChannels.Select(m => m.ModuleName).Distinct().ToList();
            foreach (var ioPageModuleName in ioPageModuleNames)
            {
                var ioPageModules = this.ioPageViewModel.IOChannels.Where(m => m.ModuleName == ioPageModuleName).ToList();
                // A new module takes the rate of its first channel. AddChannelCommand gives every
                // channel of a module the same rate.
                var rate = ioPageModules.First().Rate;

                var moduleExisting = traceConfiguration.Modules.Module.FirstOrDefault(m => m.Name == ioPageModuleName);
                // An existing module keeps its own Rate; only its channel list is extended.
                if (moduleExisting == null)
                {
                    moduleExisting = new Module { Name = ioPageModuleName, Rate = rate };
                }

                foreach (var ioPageModule in ioPageModules)
                {
                    // IDs are appended after any channels the module already holds, each channel's
                    // IDs following the previous channel's in list order.
                    moduleExisting.Channel.AddRange(this.channelManager.GetChannelIds(ioPageModule));
                }

                // Module might just have been updated
                if (!traceConfiguration.Modules.Module.Contains(moduleExisting))
                {
                    traceConfiguration.Modules.Module.Add(moduleExisting);
                }
            }
        }

        #endregion
    }
}
