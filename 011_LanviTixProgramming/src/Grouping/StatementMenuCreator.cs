namespace LanviTix.Programming.Grouping
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using Caliburn.Micro;

    using LanviTix.Programming.Configuration.Helper;
    using LanviTix.Programming.Grouping.Interfaces;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements.Grouping;
    using BelneVel.CoreUtil.ExtensionMethods;
    using TelveVo.Create3D;

    /// <summary>
    /// A MenuGroup represents a group of statements.
    /// </summary>
    internal class MenuGroup
    {
        private readonly IStatementGroup statementGroup;
        private readonly List<MenuLink> childs;

        /// <summary>
        /// Built on the first CreateMenuItems call and cached afterwards. Children added after that
        /// call are not reflected.
        /// </summary>
        private List<IStatementMenuItem> menuItems;

        internal MenuGroup(IStatementGroup statementGroup)
        {
            this.statementGroup = statementGroup ?? throw new ArgumentNullException(nameof(statementGroup));
            this.childs = new List<MenuLink>();
        }

        public bool IsFlat => statementGroup.GroupType == StatementGroupType.None;

        public void AddCommand(IStatementCommand command, GroupDescription groupDescription)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            this.childs.Add(new MenuLink(command, groupDescription));
        }

        public void AddChildGroup(MenuGroup menuGroup, GroupDescription groupDescription)
        {
            if (menuGroup == null)
            {
                throw new ArgumentNullException(nameof(menuGroup));
            }

            this.childs.Add(new MenuLink(menuGroup, groupDescription));
        }
        
        public List<IStatementMenuItem> CreateMenuItems()
        {
            if (menuItems != null)
            {
                return menuItems;
            }

            // Sorts children by the MergeOrder of their GroupDescription. List.Sort is not stable,
            // so children with equal MergeOrder may change their relative order.
            childs.Sort();

            menuItems = new List<IStatementMenuItem>();
            foreach (var link in childs)
            {
                if (link.Command != null)
                {
                    menuItems.Add(new StatementMenuItemViewModel(link.Command, link.GroupDescription));
                    continue;
                }

                var subMenuItems = link.Group.CreateMenuItems();
                // Empty sub-groups are dropped, except "RecentCommands", which is kept even when
                // empty.
                if (subMenuItems.Count == 0 && link.Group.statementGroup.Identifier != "RecentCommands")
                {
                    continue;
                }

                // A flat group is inlined between separators. For example, A followed by a flat
                // group [B, C] gives A, separator, B, C, separator, and the trailing separator is
                // removed below.
                if (link.Group.IsFlat)
                {
                    AddSeparator(menuItems);
                    menuItems.AddRange(subMenuItems);
                    AddSeparator(menuItems);
                }
                else
                {
                    var groupMenuItem = new StatementMenuGroupViewModel(link.Group.statementGroup, subMenuItems, link.GroupDescription);
                    menuItems.Add(groupMenuItem);
                }
            }

            // Remove last separator -> the implementation of the expander in VcFast would have a bug without it.
            if (menuItems.Count > 0 && menuItems[menuItems.Count - 1].IsSeparator)
            {
                menuItems.RemoveAt(menuItems.Count - 1);
            }

            return menuItems;
        }

        #region Helper methods

        private static void AddSeparator(List<IStatementMenuItem> items)
        {
            // Never adds a separator at the start of the list or directly after another separator.
            if (items.Count == 0 || items[items.Count - 1].IsSeparator)
            {
                return;
            }

            items.Add(StatementMenuSeparatorViewModel.Instance);
        }
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return this.statementGroup.Identifier;
        }
    }

    /// <summary>
    /// Link class connecting either a group with subelements or a command with a parent group.
    /// </summary>
    internal class MenuLink : IComparable<MenuLink>
    {
        public MenuLink(MenuGroup group, GroupDescription groupDescription)
        {
            this.Group = group;
            this.GroupDescription = groupDescription;
            this.Command = null;
        }

        public MenuLink(IStatementCommand command, GroupDescription groupDescription)
        {
            this.Command = command;
            this.GroupDescription = groupDescription;
        }

        public int CompareTo(MenuLink other)
        {
            // Orders by MergeOrder alone and expects both links to carry a GroupDescription.
            return this.GroupDescription.MergeOrder.CompareTo(other.GroupDescription.MergeOrder);
        }

        public MenuGroup Group { get; }

        public GroupDescription GroupDescription { get; }

        public IStatementCommand Command { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            if (this.Group == null)
            {
                return $"Command: {this.Command.Identifier}, Parent: {this.GroupDescription.GroupIdentifier}, MergeOrder: {this.GroupDescription.MergeOrder}";
            }

            return $"Group: {this.Group}, Parent: {this.GroupDescription.GroupIdentifier}, MergeOrder: {this.GroupDescription.MergeOrder}";
        }
    }

    /// <summary>
    /// Stores how often a command has been executed in the current session as well as in total.
    /// </summary>
    [Export(typeof(IRecentCommandManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RecentCommandsManager : IRecentCommandManager, IDisposable
    {
        #region Fields

        private readonly IRecentCommandConfiguration recentCommandConfiguration;
        private readonly IStatementCommandManager statementCommandManager;
        /// <summary>
        /// Both statistics are keyed by the command Identifier, so commands that share an
        /// identifier share a count.
        /// </summary>
        private readonly Dictionary<string, int> sessionUsageStatistic;
        private readonly Dictionary<string, int> totalUsageStatistic;
        private ICollection<IStatementCommand> statementCommands;
        private bool isInitialized;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentCommandsManager"/> class.
        /// </summary>
        /// <param name="statementCommandManager"> The choose navigation window view model. </param>
        /// <param name="application">The application interface.</param>
        [ImportingConstructor]
        public RecentCommandsManager(
            [Import] IStatementCommandManager statementCommandManager,
            [Import] IApplication application)
        {
            this.statementCommandManager = statementCommandManager;
            // The configuration is resolved through the Caliburn IoC container rather than
            // imported.
            recentCommandConfiguration = IoC.Get<IRecentCommandConfiguration>();
            // Initialization is deferred until the layout has loaded. The isInitialized guard
            // keeps repeated LayoutLoaded events from subscribing a second time.
            application.LayoutLoaded += (s, e) => Initialize();

            sessionUsageStatistic = new Dictionary<string, int>();
            totalUsageStatistic = new Dictionary<string, int>();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RecentCommandsManager" /> class.
        /// </summary>
        ~RecentCommandsManager()
        {
            this.Dispose(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets how often the command has been executed in the current session.
        /// </summary>
        /// <param name="command">Command to use.</param>
        /// <returns>Number of executions.</returns>
        public int GetSessionUsageCount(IStatementCommand command)
        {
            // A command that has never been executed in this session reports 0.
            if (!this.sessionUsageStatistic.TryGetValue(command.Identifier, out var result))
            {
                return 0;
            }

            return result;
        }

        /// <summary>
        /// Gets how often the command has been executed in total.
        /// </summary>
        /// <param name="command">Command to use.</param>
        /// <returns>Number of executions.</returns>
        public int GetTotalUsageCount(IStatementCommand command)
        {
            if (!this.totalUsageStatistic.TryGetValue(command.Identifier, out var result))
            {
                return 0;
            }

            return result;
        }

        /// <summary>
        /// Releases all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all managed and/or unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            this.ReleaseUnmanagedResources();
        }
        #endregion

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            if (this.isInitialized)
            {
                return;
            }

            this.statementCommandManager.GetStatementCommands().ForEach(s => s.OnExecuted += this.OnStatementExecuted);

            // Persisted totals seed the total statistic. A null result means there is no stored
            // history.
            var totalUsage = this.recentCommandConfiguration.LoadUsageStatistic();
            if (totalUsage != null)
            {
                foreach (var usage in totalUsage)
                {
                    this.totalUsageStatistic.Add(usage.Key, usage.Value);
                }
            }

            this.isInitialized = true;
        }

        /// <summary>
        /// Handles the <see cref="IStatementCommand.OnExecuted" /> event of the statement command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e"> The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnStatementExecuted(object sender, EventArgs e)
        {
            if (!(sender is IStatementCommand statementCommand))
            {
                return;
            }

            this.AddToUsageStatistic(statementCommand);
        }

        /// <summary>
        /// Adds the statement command to section and total usage statistic.
        /// </summary>
        /// <param name="statementCommand">The statement command.</param>
        private void AddToUsageStatistic(IStatementCommand statementCommand)
        {
            // The first execution stores 1 and each later one adds 1, for example 3 becomes 4.
            // Session and total counts are updated together.
            if (!this.sessionUsageStatistic.TryGetValue(statementCommand.Identifier, out var count))
            {
                this.sessionUsageStatistic.Add(statementCommand.Identifier, 1);
            }
            else
            {
                this.sessionUsageStatistic[statementCommand.Identifier] = count + 1;
            }

            if (!this.totalUsageStatistic.TryGetValue(statementCommand.Identifier, out count))
            {
                this.totalUsageStatistic.Add(statementCommand.Identifier, 1);
            }
            else
            {
                this.totalUsageStatistic[statementCommand.Identifier] = count + 1;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources.
        /// </summary>
        private void ReleaseUnmanagedResources()
        {
            // Returns without doing anything when no command collection is held.
            var commands = this.statementCommands;
            if (commands == null)
            {
                return;
            }

            this.statementCommands.ForEach(s => s.OnExecuted -= this.OnStatementExecuted);
            this.statementCommands = null;
        }
    }
}
