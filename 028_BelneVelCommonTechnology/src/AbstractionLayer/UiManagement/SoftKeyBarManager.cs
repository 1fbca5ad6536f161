using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
using BelneVel.Common.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.Technology.AbstractionLayer.UiManagement
{
    /// <summary>
    ///     Provides methods to manage softkey bars.
    /// </summary>
    public class SoftKeyBarManager : ISoftKeyBarManager
    {
        /// <summary>
        ///     The command provider.
        /// </summary>
        private readonly ICommandProvider commandProvider;

        /// <summary>
        ///     The command list.
        /// </summary>
        private readonly List<ISoftKeyCommand> commandList;

        /// <summary>
        ///     The commands.
        /// </summary>
        private readonly Dictionary<string, List<CommandCacheEntry>> commands;

        /// <summary>
        ///     The trace.
        /// </summary>
        private PrettyTraceSource trace;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SoftKeyBarManager" /> class.
        /// </summary>
        /// <param name="commandProvider">
        ///     The command provider.
        /// </param>
        public SoftKeyBarManager(ICommandProvider commandProvider)
        {
            // The cache maps each bar id to its registered commands. Each command is registered
            // with the provider only once, even if it is used on several bars.
            this.trace = TraceSourceFactory.GetSource("SoftKeyBarManager");
            this.commandList = new List<ISoftKeyCommand>();
            this.commands = new Dictionary<string, List<CommandCacheEntry>>();
            this.commandProvider = commandProvider;
        }

        /// <summary>
        ///     Gets or sets the softkeyBar provider.
        /// </summary>
        public ISoftkeyBarProvider SoftkeyBarProvider { get; set; }

        /// <summary>
        ///     Registers a command for an softkey bar at the specified index.
        /// </summary>
        /// <param name="softKeyBarId">
        ///     The softkey bar identifier.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="command">
        ///     The command to be executed when the softkey is pressed.
        /// </param>
        public void RegisterCommand(string softKeyBarId, int index, ISoftKeyCommand command)
        {
            try
            {
                // The bar is looked up first, so an unknown id fails before anything is
                // registered; the catch below only traces the error.
                var softkeyBar = this.SoftkeyBarProvider[softKeyBarId];

                // Adding the same command to the provider twice is avoided, which matters because
                // it may be used on several bars.
                if (!this.commandList.Contains(command))
                {
                    this.commandProvider.AddCommand(command.CommandName, command.CommandKey, command.Execute);
                    this.commandList.Add(command);
                }

                softkeyBar.SetCommand(this.commandProvider[command.CommandName], index);

                if (!this.commands.ContainsKey(softKeyBarId))
                {
                    this.commands.Add(softKeyBarId, new List<CommandCacheEntry>());
                }

                // If a command is registered again at a new index on the same bar, the cache keeps
                // the old index, so UpdateSoftkeyBar updates the old position.
                if (!this.commands[softKeyBarId].Exists(cce => cce.SoftKeyCommand == command))
                {
                    this.commands[softKeyBarId].Add(new CommandCacheEntry
                    {
                        Index = index,
                        SoftKeyBar = softKeyBarId,
                        SoftKeyCommand = command
                    });
                }
            }
            catch (Exception ex)
            {
                this.trace.WriteException(ex, true);
            }
        }

        /// <summary>
        ///     Unregisters a command for an softkey bar at the specified index.
        /// </summary>
        /// <param name="softKeyBarId">
        ///     The softkey bar identifier.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="command">
        ///     The command.
        /// </param>
        public void UnregisterCommand(string softKeyBarId, int index, ISoftKeyCommand command)
        {
            try
            {
                var softkeyBar = this.SoftkeyBarProvider[softKeyBarId];
                // The slot is overwritten with an empty command whether or not this command was
                // registered there.
                softkeyBar.SetCommand(new TechHandlerCommand(null), index);

                if (this.commands.ContainsKey(softKeyBarId)
                    && this.commands[softKeyBarId].Exists(cce => cce.SoftKeyCommand == command))
                {
                    var cachedCommand = this.commands[softKeyBarId].Find(cce => cce.SoftKeyCommand == command);
                    this.commands[softKeyBarId].Remove(cachedCommand);
                }
            }
            catch (Exception ex)
            {
                this.trace.WriteException(ex, true);
            }
        }

        /// <summary>
        ///     Updates the softkey bar.
        /// </summary>
        /// <param name="softKeyBarId">
        ///     The softkey bar identifier.
        /// </param>
        public void UpdateSoftkeyBar(string softKeyBarId)
        {
            // The bar is looked up before the cache check, so an unknown id can throw even when
            // nothing is cached. This method has no catch.
            var softKeyBar = this.SoftkeyBarProvider[softKeyBarId];

            if (!this.commands.ContainsKey(softKeyBarId))
            {
                return;
            }

            foreach (var command in this.commands[softKeyBarId])
            {
                // The enable state is read from each command at the time of the call; nothing
                // updates the bar on its own.
                softKeyBar.SetSoftKeyEnableStateAt(command.Index, command.SoftKeyCommand.IsEnabled);
            }
        }

        /// <summary>
        ///     Sets the specified soft key enabled.
        /// </summary>
        /// <param name="softKeyBarId">
        ///     The softkey bar identifier.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="enabled">
        ///     if set to <c>true</c> [enabled].
        /// </param>
        public void SetSoftKeyEnabled(string softKeyBarId, int index, bool enabled)
        {
            this.SoftkeyBarProvider[softKeyBarId].SetSoftKeyEnableStateAt(index, enabled);
        }
    }
}
