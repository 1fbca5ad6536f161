/*
 * Wraps an IStatementGroup as a menu entry that holds child items instead of a command. Its
 * header, tooltip, icon and automation id are read from the group on every access. The children
 * passed in are copied once into an observable collection that the menu binds to through
 * SubStatements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.Annotations;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Ui;
using LanviTix.ProgrammingCore;
using LanviTix.Utils.Utilities;
using BelneVel.CoreUtil.ExtensionMethods;
using GroupDescription = LanviTix.ProgrammingCore.GroupDescription;

namespace LanviTix.Programming.Grouping
{
    public class StatementMenuGroupViewModel : IStatementMenuItem, INotifyPropertyChanged
    {
        private readonly ObservableCollection<IStatementMenuItem> subStatements;

        public StatementMenuGroupViewModel(IStatementGroup statementGroup,
                                           IList<IStatementMenuItem> statements,
                                           [NotNull] GroupDescription groupDescription)
        {
            // Only the group is null-checked; groupDescription is stored as given despite its
            // NotNull annotation.
            StatementGroup = statementGroup ?? throw new ArgumentNullException(nameof(statementGroup));
            GroupDescription = groupDescription;
            subStatements = new ObservableCollection<IStatementMenuItem>();
            // Copies the item references, so later changes to the caller's list do not reach the
            // menu; only changes made through SubStatements do.
            statements.ForEach(subStatements.Add);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Header => StatementGroup.DisplayName;
        public bool IsSeparator => false;
        public IStatementCommand StatementCommand => null;
        public ICommand Command => null;
        public ObservableCollection<IStatementMenuItem> SubStatements => subStatements;

        public string ToolTip => StatementGroup.Description;
        /// <summary>
        /// The group's runtime type is passed to IconsHelper together with its icon name, so the
        /// path is resolved relative to the group's own type.
        /// </summary>
        public string IconName => IconsHelper.GetAdjustedIconPath(StatementGroup.IconName, StatementGroup.GetType());
        public bool IsEnabled => true;

        [NotNull]
        public GroupDescription GroupDescription { get; }

        public InputGesture Shortcut => null;
        /// <summary>
        /// For LoopsGroup this yields "GroupLoops", which keeps group entries distinguishable from
        /// items prefixed with "Statement" and from the "Separator" entry.
        /// </summary>
        public string AutomationId => "Group" + StatementGroup.Identifier;

        public IStatementGroup StatementGroup { get; }
    }
}
