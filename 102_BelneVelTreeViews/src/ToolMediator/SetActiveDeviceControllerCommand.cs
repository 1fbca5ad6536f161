/*
 * A UI command with no logic of its own: the constructor stores two caller-supplied delegates and
 * sets a fixed OriginalName. The framework's state query and execute calls pass their context and
 * parameters straight to those delegates.
 */
using System;
using System.Windows.Forms;
using Syritia;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.TreeViews.ToolMediator;

namespace BelneVel.TreeViews.ToolMediator
{
    public class SetActiveDeviceControllerCommand : DynamicUICommand
    {
        private readonly Syritia.Components.GlobalSyritiaCommand.ExecuteCommandMethodWithParams execute;
        private readonly Syritia.Components.GlobalSyritiaCommand.CommandStateMethodWithParams getState;

        public SetActiveDeviceControllerCommand(Syritia.Components.GlobalSyritiaCommand.ExecuteCommandMethodWithParams execute, Syritia.Components.GlobalSyritiaCommand.CommandStateMethodWithParams getState)
        {
            // Every instance gets this same name, whatever delegates it wraps.
            this.OriginalName = "BelneVel.ToolMediatorComponent.ActivateController";
            this.execute = execute;
            this.getState = getState;
        }

        public override CommandStates GetCommandState(Object context, params Object[] parameters)
        {
            return getState(context, parameters);
        }

        protected override void OnExecute(Object context, params Object[] parameters)
        {
            // Any exception thrown by the delegate reaches the caller unchanged.
            execute(context, parameters);
        }
    }
}
