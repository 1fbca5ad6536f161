/*
 * Describes one entry of the statement menu: its statement command, WPF command, group, header,
 * icon, tooltip, shortcut and automation id. It also says whether the entry is enabled or a
 * separator.
 */
using System.Windows.Input;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Grouping.Interfaces
{
	public interface IStatementMenuItem
	{
		IStatementCommand StatementCommand { get; }
		ICommand Command { get; }
		GroupDescription GroupDescription { get; }
		string Header { get; }
		string IconName { get; }
		bool IsEnabled { get; }
		bool IsSeparator { get; }
		/// <summary>
		/// Being an ObservableCollection of the same interface, sub-items nest into a tree, and
		/// bound views see additions and removals.
		/// </summary>
		System.Collections.ObjectModel.ObservableCollection<IStatementMenuItem> SubStatements { get; }
		string ToolTip { get; }
      InputGesture Shortcut { get; }
      string AutomationId { get; }
   }
}
