/*
 * Represents a menu separator as one shared instance with no header, command, tooltip or children,
 * flagged through IsSeparator.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Icons;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Grouping
{
    public class StatementMenuSeparatorViewModel : IStatementMenuItem
    {
        /// <summary>
        /// The private constructor makes Instance the only separator object, so the same value is
        /// reused at every separator position.
        /// </summary>
        private StatementMenuSeparatorViewModel() {}
     
        public static StatementMenuSeparatorViewModel Instance { get; } = new StatementMenuSeparatorViewModel();

        public GroupDescription GroupDescription => null;
        public string Header => string.Empty;
        public bool IsSeparator => true;
        public ObservableCollection<IStatementMenuItem> SubStatements => null;
        public string ToolTip => null;
        public string IconName => string.Empty;
        public IStatementCommand StatementCommand => null;
        public ICommand Command => null;
        /// <summary>
        /// Reports disabled and carries no command or shortcut, so nothing can be executed through
        /// a separator.
        /// </summary>
        public bool IsEnabled => false;
        public InputGesture Shortcut => null;
        public string AutomationId => "Separator";
    }
}
