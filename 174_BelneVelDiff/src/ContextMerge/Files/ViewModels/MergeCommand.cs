using System;
using System.Windows.Input;

using JetBrains.Annotations;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    /// <summary>
    /// Diese abstrakte Klasse repräsentiert ein Kommando.
    /// </summary>
    internal abstract class MergeCommand : ICommand
    {
        protected MergeCommand(string name, object icon)
        {
            this.Icon = icon;
            this.Name = name;
        }

        /// <summary>
        /// Zeigt an, dass das Kommando ausgeführt werden kann.
        /// </summary>
        public abstract bool CanExecute();

        /// <summary>
        /// Führt das Kommando aus.
        /// </summary>
        public abstract void Execute();

        public object Icon { get; }

        public string Name { get; }

        /// <summary>
        /// Wird ausgelöst, wenn sich der Zustand des Kommandos ändert.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #region Implementation of ICommand

        /// <summary>
        /// The WPF parameter is ignored. Each command takes its file node and side from its
        /// constructor.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        /// <summary>
        /// Diese Methode wird ausgelöst, um die <see cref="E:BelneVel.Diff.ContextMerge.Files.ViewModels.MergeCommand.CanExecuteChanged" /> Methode zu informieren, das der Zustand des Kommandos geändert wurde.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            // Bound controls only ask CanExecute again when this event fires, so subclasses must
            // call this after their state changes. Copying the delegate to a local keeps an
            // unsubscribe on another thread from nulling it between the check and the call.
            EventHandler canExecuteChanged = this.CanExecuteChanged;
            if (canExecuteChanged == null)
                return;
            canExecuteChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
