/*
 * Serves as a base for Teach-context ribbon buttons that mirror a statement command, forwarding
 * its display name, icon, description, availability and execution. Constructors chain from an
 * identifier and command manager lookup, through the command's own identifier, to the final
 * constructor. The tooltip is hidden when the description is null or empty, and each
 * CanExecuteChanged from the statement command re-evaluates the button's state.
 */
using System.Windows;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Commands
{
    public class StatementCommandActionItem : ActionItem
    {
        /// <summary>
        /// Resolves the command by identifier from the manager; the button then takes its
        /// identifier from the resolved command.
        /// </summary>
        protected StatementCommandActionItem(string identifier, IStatementCommandManager commandManager)
            : this(commandManager.GetCommand(identifier))
        {
        }

        protected StatementCommandActionItem(IStatementCommand statementCommand)
            : this(statementCommand.Identifier, statementCommand)
        {
        }

        /// <summary>
        /// This overload lets the button's identifier differ from the statement command's
        /// identifier.
        /// </summary>
        protected StatementCommandActionItem(string identifier, IStatementCommand statementCommand)
            : base(identifier, statementCommand.DisplayName, statementCommand.IconName, executeAction: null, "ButtonTool", true, true)
        {
            // Availability and execution are forwarded directly to the statement command's
            // methods.
            canExecute = statementCommand.CanExecute;
            executeAction = statementCommand.Execute;
            ToolTipVisibility = string.IsNullOrEmpty(statementCommand.Description) ? Visibility.Collapsed : Visibility.Visible;
            ToolTipHeader = statementCommand.DisplayName;
            ToolTipContent = statementCommand.Description;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Teach";
            // The handler is attached as a lambda, so it cannot be detached by this class.
            statementCommand.CanExecuteChanged += (s, e) =>
            {
                EvaluateCanExecute();
            };
        }
    }
}
