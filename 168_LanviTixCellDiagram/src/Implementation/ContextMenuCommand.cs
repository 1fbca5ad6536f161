/*
 * Context menu entry whose command is enabled only while the simulation is neither active nor
 * running, combined with an optional caller-supplied condition. Every instance gets
 * OrderId.Default as its order.
 */
using System;
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Implementation
{
    public partial class ContextMenuCommand : ActionItem, IContextMenuCommand
    {
        public ContextMenuCommand(Action action, string id, string translatedText, string iconName, bool isDefault) :
            this(action, id, translatedText, iconName, isDefault, SimulationIsNotRunning)
        {
        }

        public ContextMenuCommand(Action action, string id, string translatedText, string iconName, bool isDefault, Func<bool> canExecuteCommand) : base(id, translatedText, iconName, action)
        {
            IsDefault = isDefault;
            // The simulation check runs first and short-circuits, so canExecuteCommand is invoked
            // only when no simulation is active; with the shorter constructor the same check
            // simply runs twice.
            canExecute = () => SimulationIsNotRunning() && canExecuteCommand.Invoke();
            Order = (uint)OrderId.Default;
        }

        public bool IsDefault { get; }

        public uint Order { get; }

        private static bool SimulationIsNotRunning()
        {
            var application = IoC.Get<IApplication>();
            return !application.Simulation.IsActive && !application.Simulation.IsRunning;
        }
    }
}
