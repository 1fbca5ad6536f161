/*
 * Asks the user to confirm closing the panel while a simulation is running, and lets it close
 * without asking otherwise. The message box service and the simulation can be injected through the
 * setters. While unset, each getter resolves them from the IoC container on every access.
 */
using Caliburn.Micro;
using System.Reactive.Linq;
using System.Windows;
using TelveVo.Create3D;
using LanviTix.StoppingDistance.Properties;

namespace LanviTix.StoppingDistance
{
    public static class LandaliaStopPanelClosingHelper
    {
        private static IMessageBoxService _msgBoxService;

        public static IMessageBoxService MsgBoxService
        {
            get => _msgBoxService ?? IoC.Get<IMessageBoxService>();
            set => _msgBoxService = value;
        }

        private static ISimulation _simulation;

        public static ISimulation Simulation
        {
            get => _simulation ?? IoC.Get<IApplication>()?.Simulation;
            set => _simulation = value;
        }

        public static bool IsClosingConfirmed()
        {
            var confirmClosing = true;
            // A missing simulation or one that is not running leaves closing confirmed. While one
            // runs, only a Yes answer confirms it.
            if (Simulation?.IsRunning == true)
            {
                confirmClosing = MsgBoxService.Show(Resources.QuitDuringSimulationText, Resources.QuitDuringSimulationTitle, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
            }

            return confirmClosing;
        }
    }
}
