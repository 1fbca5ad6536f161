/*
 * Attaches a debugger chosen from the command parameters or from the current UI selection.
 * GetCommandState and OnExecute each resolve the debugger again through GetDebugger. As a result,
 * the command is invisible when no debugger is found or the debugger is already attached.
 * Execution calls Attach only when a debugger is found.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Debugging.Properties;

namespace BelneVel.Debugging.Commands
{
    public class AttachDebuggerCommand : Command
    {
        private readonly IUIFramework2 uiFramework;

        public AttachDebuggerCommand(IUIFramework2 uiFramework)
        {
            OriginalName = "BelneVel.AttachDebugger";
            this.uiFramework = uiFramework;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var debugger = GetDebugger(parameters);

            if (debugger == null || debugger.IsAttached)
            {
                return CommandStates.Invisible;
            }

            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var debugger = GetDebugger(parameters);
            if (debugger != null)
            {
                debugger.Attach();
            }
        }

        /// <summary>
        /// Resolution order: first, the first IDebugger among the parameters. Otherwise, when the
        /// selection is an ISelectedObject, its inner object is used, which is null if it is not a
        /// debugger, with no further fallback. Otherwise, the selection itself is cast to
        /// IDebugger.
        /// </summary>
        private IDebugger GetDebugger(IEnumerable<object> parameters)
        {
            if (parameters != null)
            {
                var debugger = parameters.OfType<IDebugger>().FirstOrDefault();
                if (debugger != null)
                {
                    return debugger;
                }
            }

            var selectedObject = uiFramework.SelectedObject as ISelectedObject;
            if (selectedObject != null)
            {
                return selectedObject.SelectedObject as IDebugger;
            }

            return uiFramework.SelectedObject as IDebugger;
        }
    }
}
