/*
 * Maps item types to ordered lists of commands read from configuration, and runs the first enabled
 * command for a given item. GetTypeMap builds the map on first use and caches it in
 * defaultCommandMap. GetAvailableDefaultCommands looks up the item's exact runtime type in that
 * map, and ExecuteDefaultCommand walks the returned list in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices;


namespace BelneVel.WorkOnlineWorkVisual
{
    public class DefaultCommandLoader
    {
        [NotNull]
        private readonly ISyritiaCommandManager commandManager;

        [NotNull]
        private readonly ISyritiaConfigurationService configurationService;

        /// <summary>
        /// Stays null until GetTypeMap first runs. After that it is reused and never rebuilt, so
        /// configuration changes made after first use are not picked up.
        /// </summary>
        private IDictionary<Type, IList<CommandInfo>> defaultCommandMap;

        public DefaultCommandLoader([NotNull] ISyritiaCommandManager commandManager,
            [NotNull] ISyritiaConfigurationService configurationService)
        {
            if (commandManager == null)
                throw new ArgumentNullException(nameof(commandManager));
            if (configurationService == null)
                throw new ArgumentNullException(nameof(configurationService));

            this.commandManager = commandManager;
            this.configurationService = configurationService;
        }

        public bool ExecuteDefaultCommand([NotNull] object forItem)
        {
            if (forItem == null)
                throw new ArgumentNullException(nameof(forItem));

            var defaultCommands = GetAvailableDefaultCommands(forItem);

            foreach (var item in defaultCommands)
            {
                // The state check and the execution both pass null as the first argument and a
                // one-element array holding the item. Entries that are disabled or have no command
                // are skipped.
                if (item.Command == null || item.Command.GetCommandState(null, new[] {forItem}) !=
                    CommandStates.Enabled)
                    continue;

                item.Command.Execute(null, new[] {forItem});
                // Stops at the first enabled command, so list order (highest priority first)
                // decides which one runs. Returns false when the list is empty or no command is
                // enabled.
                return true;
            }

            return false;
        }

        [NotNull]
        public IList<CommandInfo> GetAvailableDefaultCommands([NotNull] object selectedItem)
        {
            if (selectedItem == null)
                throw new ArgumentNullException(nameof(selectedItem));

            var commandMap = GetTypeMap();
            var itemType = selectedItem.GetType();
            // The lookup uses the exact runtime type, so an item of a derived type does not match
            // an entry configured for its base type.
            if (commandMap.TryGetValue(itemType, out var defaultCommands))
                return defaultCommands.Where(c => c.Command != null).ToList();

            return new List<CommandInfo>(0);
        }

        [NotNull]
        private IDictionary<Type, IList<CommandInfo>> GetTypeMap()
        {
            if (defaultCommandMap != null)
                return defaultCommandMap;

            // The map is assigned before the configuration is read, so a missing section caches an
            // empty map and the section is not read again.
            defaultCommandMap = new Dictionary<Type, IList<CommandInfo>>();

            // The "as" cast gives null when the section is absent or not a
            // DefaultCommandConfiguration array, and that case means no defaults.
            var configuration =
                configurationService.ReadConfiguration("BelneVel.TreeViews.DefaultCommands")
                    as DefaultCommandConfiguration[];

            if (configuration == null)
                return defaultCommandMap;

            // Highest Priority comes first: for one type, priorities 5 and 10 give the command
            // with priority 10 first. OrderByDescending is stable, so equal priorities keep their
            // configuration order.
            foreach (var configurationEntry in configuration.OrderByDescending(c => c.Priority))
            {
                var type = Type.GetType(configurationEntry.Type);
                // Entries are skipped without notice when the type name does not resolve or the
                // command manager does not know the command.
                if (type == null || !commandManager.Contains(configurationEntry.Command))
                    continue;

                var commandInfo = commandManager.GetCommandInfo(configurationEntry.Command);
                if (!defaultCommandMap.ContainsKey(type))
                    defaultCommandMap[type] = new List<CommandInfo>();

                defaultCommandMap[type].Add(commandInfo);
            }

            return defaultCommandMap;
        }
    }
}
