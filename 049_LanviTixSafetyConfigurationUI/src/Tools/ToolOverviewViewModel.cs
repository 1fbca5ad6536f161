/*
 * Wraps one tool of one controller for the overview list, loading name, activation and spheres
 * once from the app service. Setting Activation writes through to the service, while
 * ToolActivationChanged events for the same tool and controller feed the value back, and Dispose
 * drops that subscription. Highlight methods publish a message through the IoC event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    public sealed class ToolOverviewViewModel : InputErrorAware, IDisposable
    {
        private readonly IToolMonitoringAppServiceOptionProxy appService;
        private readonly string controllerId;
        private bool activation;

        public ToolOverviewViewModel(uint toolNumber, string controllerId, IToolMonitoringAppServiceOptionProxy appService)
        {
            ToolNumber = toolNumber;
            this.controllerId = controllerId;
            this.appService = appService;

            var toolDtoWithValues = appService.GetToolDto(toolNumber, controllerId);
            Name = toolDtoWithValues.Name;
            // Goes through the setter: since the field starts false, a true value from the DTO is
            // written back to the service during construction, while false is skipped.
            Activation = toolDtoWithValues.Activation;
            // Copied once at construction; later sphere changes are not reloaded here.
            Spheres = new ObservableCollection<ISafetyToolSphereDtoWithValueObjects>(toolDtoWithValues.Spheres);

            this.appService.ToolActivationChanged += AppService_ToolActivationChanged;
        }

        public void Dispose()
        {
            appService.ToolActivationChanged -= AppService_ToolActivationChanged;
        }

        public bool Activation
        {
            get => activation;
            set
            {
                // This guard ends the round trip: when the service event reports the value just
                // set, nothing is called again.
                if (value == activation)
                {
                    return;
                }

                activation = value;
                appService.SetToolActivation(activation, ToolNumber, controllerId);
                NotifyOfPropertyChange(() => Activation);
            }
        }

        public string Name { get; }

        public IList<ISafetyToolSphereDtoWithValueObjects> Spheres { get; }
        public uint ToolNumber { get; }

        public void PublishToolHighlighted()
        {
            IoC.Get<IEventAggregator>().Publish(new ToolListHighlightMessage(ToolNumber, controllerId, true));
        }

        public void PublishToolNotHighlighted()
        {
            IoC.Get<IEventAggregator>().Publish(new ToolListHighlightMessage(ToolNumber, controllerId, false));
        }

        /// <summary>
        /// Only senders that are tool DTOs are handled, and both tool number and controller must
        /// match.
        /// </summary>
        private void AppService_ToolActivationChanged(object sender, ToolEventArgs e)
        {
            switch (sender)
            {
                case ISafetyToolDtoWithValueObjects tool:
                    if (e.ToolNumber.Equals(ToolNumber) && e.ControllerId.Equals(controllerId))
                    {
                        Activation = tool.Activation;
                    }

                    break;
            }
        }
    }
}
