/*
 * Builds a menu's entries from the UX configuration: the constructor checks its arguments and
 * calls Refresh at once, and Refresh finds the site whose ItemId matches the site id, ignoring
 * case, and fills the shared collection through CreateItems. CreateItems walks the site's entries
 * and turns each into a separator, a group (built by recursing into the sub-site found by
 * GetSubItemsSite) or an action (resolved through the injected delegate). Groups with no children,
 * actions that are null or can't execute, and needless separators are left out, so the result
 * depends on the state of the actions when Refresh runs.
 */
namespace LanviTix.Programming.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LanviTix.Programming.Properties;
    using BelneVel.CoreUtil.ExtensionMethods;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Provides a list of context menu items.
    /// </summary>
    public class ContextMenuItems
    {
        private readonly string menuSiteId;

        private readonly IUXConfiguration uxConfiguration;
        private readonly Func<string, IActionItem> resolveAction;

        /// <summary>
        /// One collection instance is kept for the object's whole life; Refresh clears and refills
        /// it rather than replacing it, so anything bound to Items keeps seeing current contents.
        /// </summary>
        private ObservableCollection<MenuItemAction> items;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuItems"/> class.
        /// </summary>
        /// <param name="menuSiteId">The menu site id.</param>
        /// <param name="uxConfiguration">Resolves UX elements.</param>
        /// <param name="resolveAction">Resolves the action for the specified action id.</param>
        public ContextMenuItems(string menuSiteId, IUXConfiguration uxConfiguration, Func<string, IActionItem> resolveAction)
        {
            this.menuSiteId = menuSiteId ?? throw new ArgumentNullException(nameof(menuSiteId));
            this.uxConfiguration = uxConfiguration ?? throw new ArgumentNullException(nameof(uxConfiguration));
            this.resolveAction = resolveAction ?? throw new ArgumentNullException(nameof(resolveAction));

            items = new ObservableCollection<MenuItemAction>();

            Refresh();
        }

        /// <summary>
        /// Gets a list of menu items.
        /// </summary>
        public IList<MenuItemAction> Items => items;

        /// <summary>
        /// Refreshes the menu items.
        /// </summary>
        public void Refresh()
        {
            items.Clear();

            // Get menu
            var menu = uxConfiguration.Sites.FirstOrDefault(site => this.menuSiteId.Equals(site.ItemId, StringComparison.InvariantCultureIgnoreCase));

            // No matching site leaves Items empty rather than failing.
            if (menu == null)
            {
                return;
            }

            // Get items
            this.CreateItems(menu, items);
        }

        private void CreateItems(UXSiteConfigElement site, ICollection<MenuItemAction> list)
        {
            // True only once a real item has been added since the last separator, so a leading
            // separator or a run of separators adds nothing; for example, entries Sep, A, Sep,
            // Sep, B, Sep become A, Sep, B, Sep before the trailing one is removed below.
            bool addedAnItem = false;

            foreach (UXSiteEntryConfigElement item in site.UXSiteEntries)
            {
                // Separator
                if (item.ItemId.StartsWith("VcSeparator", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (addedAnItem)
                    {
                        list.Add(MenuItemAction.CreateSeparator());
                        addedAnItem = false;
                    }

                    continue;
                }

                // Group
                if (!string.IsNullOrWhiteSpace(item.SubItemsKey))
                {
                    var subItemsSite = this.GetSubItemsSite(site, item.SubItemsKey);

                    // An entry with a SubItemsKey is never treated as an action, even when no
                    // sub-site is found.
                    if (subItemsSite != null)
                    {
                        var subList = new List<MenuItemAction>();
                        this.CreateItems(subItemsSite, subList);

                        // Only create the group if there are subitems
                        if (subList.Count > 0)
                        {
                            list.Add(MenuItemAction.CreateGroup(GetLocalizedHeader(item), subList));
                            addedAnItem = true;
                        }
                    }

                    continue;
                }
                
                // Action
                var action = this.GetAction(item);

                // Actions that can't execute at build time are left out rather than shown
                // disabled; they only appear after a later Refresh.
                if (action != null && action.CanExecute)
                {
                    list.Add(MenuItemAction.CreateAction(action));
                    addedAnItem = true;
                }
            }

            var lastItem = list.LastOrDefault();

            // Remove some useless separator
            if (lastItem != null && lastItem.ItemType == MenuItemType.Separator)
            {
                // Every recursive call does this too, so no group's sub-list ends with a separator
                // either.
                list.Remove(lastItem);
            }
        }

        private IActionItem GetAction(UXSiteEntryConfigElement entry)
        {
            return this.resolveAction.Invoke(entry.ItemId);
        }

        private string GetLocalizedHeader(UXSiteEntryConfigElement entry)
        {
            // The CaptionKey is the preferred resource key; without one, the ItemId itself is
            // looked up as the key.
            if (!string.IsNullOrWhiteSpace(entry.CaptionKey))
            {
                return Resources.ResourceManager.GetString(entry.CaptionKey);
            }

            return Resources.ResourceManager.GetString(entry.ItemId);
        }

        private UXSiteConfigElement GetSubItemsSite(UXSiteConfigElement parent, string subItemsKey)
        {
            // Sub-sites nested under the parent are searched first, with a tolerated null UXSites;
            // only then do top-level sites with the same ItemId, ignoring case, serve as a
            // fallback.
            var site = parent.UXSites?.Cast<UXSiteConfigElement>().FirstOrDefault(s => subItemsKey.Equals(s.ItemId, StringComparison.InvariantCultureIgnoreCase));

            return site ?? uxConfiguration.Sites.FirstOrDefault(s => subItemsKey.Equals(s.ItemId, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
