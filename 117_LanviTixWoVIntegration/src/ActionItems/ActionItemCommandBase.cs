using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows.Input;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.ActionItems
{
    /// <summary>
    /// Base class for action items that are also <see cref="ICommand"/>
    /// </summary>
    /// <seealso cref="ActionItem"/>
    /// <seealso cref="ActionItem{T}"/>
    /// <seealso cref="ICommand"/>
    public class ActionItemCommandBase : ActionItem, ICommand
    {
        /// <summary>
        /// Constructor with needed values
        /// </summary>
        /// <param name="id">Unique id of the command</param>
        /// <param name="translatedTextId">Display text for the command.</param>
        /// <param name="iconName">Icon file name.</param>
        protected ActionItemCommandBase(string id, string translatedTextId, string iconName)
            : base(id, translatedTextId, iconName, null, "Button")
        {
        }

        #region ICommand implementation

        /// <summary>
        /// Never raised here, so command sources query CanExecute only on their own.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Forwards to the base action's checks and ignores the parameter.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return this.canExecute();
        }

        void ICommand.Execute(object parameter)
        {
            this.Execute();
        }

        #endregion ICommand implementation
    }
}
