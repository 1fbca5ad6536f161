using Syritia.Components;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.Technology.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Linq;

namespace BelneVel.Technology.ViewModel
{
    /// <summary>
    /// This specialised subclass of CoreUtil/WPFViewBase contains an additional attachment mechnism to attach commands and
    /// command call fragments.
    /// </summary>
    public class CommandAttachedView : WPFViewBase
    {
        /// <summary>
        /// The timespan between two update steps of the attached command buttons.
        /// </summary>
        private static readonly TimeSpan updateTimerInterval = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// The attached local view commands.
        /// </summary>
        private Dictionary<string, CommandCall> localCommands;

        /// <summary>
        /// The list of attached command buttons.
        /// </summary>
        private List<CommandButton> commandButtons;

        /// <summary>
        /// The timer used to update command buttons.
        /// </summary>
        private DispatcherTimer updateTimer;

        /// <summary>
        /// The view manager instance.
        /// </summary>
        private IViewManager viewManager;

        public CommandAttachedView()
        {
        }

        /// <summary>
        /// Attaches a command call of this view. This command can be accessed by the GetViewCommand() method or can be associated
        /// to an OperationManager.
        /// </summary>
        /// <param name="command">The command to attach.</param>
        public void AttachCommand(CommandCall command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The system name is the dictionary key, so unnamed commands cannot be looked up and
            // are rejected.
            if (string.IsNullOrEmpty(command.SystemName))
            {
                throw new ArgumentException("command is unnamed");
            }

            if (localCommands == null)
            {
                localCommands = new Dictionary<string, CommandCall>();
            }

            // Attaching the same name twice throws instead of silently replacing the earlier
            // command.
            if (localCommands.ContainsKey(command.SystemName))
            {
                throw new ArgumentException(string.Format("Duplicate attached command \"{0}\" in view \"{1}\"!", command.SystemName, GetType().Name));
            }

            localCommands[command.SystemName] = command;
            // A command that is already attached, for example one shared with another view, is not
            // attached again.
            if (!command.IsAttached)
            {
                command.Attach(ServiceProvider);
            }
        }

        /// <summary>
        /// Gets a command call that was attached to this view. If the command was not locally attached to this view,
        /// call it from the ViewCommandPool specified in the view confituration.
        /// </summary>
        /// <param name="commandSystemName">The system name of the command to retrieve.</param>
        /// <returns>The command call associated with the specified system name or NULL if none was found.</returns>
        public CommandCall GetViewCommand(string commandSystemName)
        {
            // An empty name also raises ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(commandSystemName))
            {
                throw new ArgumentNullException("commandSystemName");
            }

            if (localCommands != null)
            {
                if (localCommands.ContainsKey(commandSystemName))
                {
                    return localCommands[commandSystemName];
                }
            }

            // Local commands resolve even while the view is disconnected. Falling back to the view
            // manager requires a connection.
            if (!IsConnected)
            {
                throw new InvalidOperationException(string.Format("View \"{0}\" must be connected to get attached command!", GetType().Name));
            }
            return ViewManager.GetViewCommand(ViewSystemName, commandSystemName);
        }

        protected IViewManager ViewManager
        {
            get
            {
                // A failed lookup throws instead of caching null, so a later access tries again.
                if (viewManager == null)
                {
                    viewManager = GetService(typeof(IViewManager)) as IViewManager;
                    if (viewManager == null)
                    {
                        throw new ServiceNotFoundException("IViewManager");
                    }
                }
                return viewManager;
            }
        }

        /// <summary>
        /// Base connection runs first so that RegisteredViewElements is filled before the command
        /// buttons are collected from it.
        /// </summary>
        protected override void OnConnected(string viewSystemName, object connectionArgument)
        {
            base.OnConnected(viewSystemName, connectionArgument);

            foreach (var obj in base.RegisteredViewElements)
            {
                // Look for attached command buttons
                var commandButton = obj as CommandButton;
                if (commandButton != null)
                {
                    // The list stays null when the view has no command buttons, and in that case
                    // no timer is started.
                    if (commandButtons == null)
                    {
                        commandButtons = new List<CommandButton>();
                    }
                    commandButtons.Add(commandButton);
                }
            }

            if (commandButtons != null)
            {
                // Setup the update timer
                updateTimer = new DispatcherTimer(updateTimerInterval, DispatcherPriority.ApplicationIdle, OnUpdateTimer, Dispatcher);
                updateTimer.Start();
            }
        }

        /// <summary>
        /// Fields are cleared and the timer is stopped before base disconnect. A reconnect then
        /// re-collects buttons and re-resolves the view manager instead of reusing stale ones.
        /// </summary>
        protected override void OnDisconnecting()
        {
            viewManager = null;
            localCommands = null;

            if (updateTimer != null)
            {
                updateTimer.Stop();
                updateTimer = null;
            }

            commandButtons = null;

            base.OnDisconnecting();
        }

        /// <summary>
        /// A region id equal to a button's attached command name maps to that button's bounds. The
        /// first match wins, and anything else goes to the base lookup.
        /// </summary>
        public override bool GetViewRegion(string regionId, out Rect region)
        {
            if (commandButtons != null)
            {
                foreach (CommandButton commandButton in commandButtons)
                {
                    string cmd = commandButton.AttachedCommand;
                    if (!string.IsNullOrEmpty(cmd) && cmd.Equals(regionId))
                    {
                        return TryGetElementBounds(commandButton, false, out region);
                    }
                }
            }

            return base.GetViewRegion(regionId, out region);
        }

        private void OnUpdateTimer(object sender, EventArgs e)
        {
            if (commandButtons != null)
            {
                foreach (CommandButton commandButton in commandButtons)
                {
                    commandButton.UpdateEnabledState();
                }
            }
        }
    }
}
