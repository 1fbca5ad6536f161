using System;
using System.Collections.Generic;
using System.Linq;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// Gives the context menus by name. The named menus are listed in the section "Syritia.UIFramework.ContextMenus"
    /// (read on first request and kept); each request gives a new menu holding the items of the configured commands
    /// with their current states, to which the caller adds its own items before showing it. A configured command that
    /// no component offers is left out; a name that is not configured gives an empty menu.
    /// </summary>
    public class ContextMenuManager : ISyritiaContextMenuManager2
    {
        private readonly Framework framework;
        private readonly object syncRoot = new object();
        private Dictionary<string, ContextMenuConfiguration> configurations;

        public ContextMenuManager(Framework framework)
        {
            this.framework = framework;
        }

        public ISyritiaContextMenu2 GetContextMenu(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            var menu = new SyritiaContextMenu(this.framework, name);
            this.GetConfigurations().TryGetValue(name, out ContextMenuConfiguration configuration);
            foreach (ContextMenuItemConfiguration item in configuration?.Items ?? new ContextMenuItemConfiguration[0])
            {
                if (item.Command == null || item.Command == "-" || this.framework.Contains(item.Command))
                {
                    menu.Items.Add(menu.CreateMenuItem(item.Command));
                }
            }

            return menu;
        }

        private Dictionary<string, ContextMenuConfiguration> GetConfigurations()
        {
            lock (this.syncRoot)
            {
                if (this.configurations == null)
                {
                    var list = this.framework.ConfigurationService?.ReadConfiguration(Framework.ContextMenusSectionName) as ContextMenuConfiguration[]
                               ?? new ContextMenuConfiguration[0];
                    this.configurations = list.Where(c => c.Name != null).GroupBy(c => c.Name).ToDictionary(g => g.Key, g => g.First(), StringComparer.Ordinal);
                }

                return this.configurations;
            }
        }
    }
}
