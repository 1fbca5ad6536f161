using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using JetBrains.Annotations;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// What a soft key button of an inline form host shows and does: the key's text, icon and enabled state (followed
    /// while the key changes) and its <see cref="Command"/>, which runs the action the host gives (e.g. the host's
    /// confirm for the OK key) or else clicks the key itself. <see cref="CleanUp"/> stops following the key.
    /// </summary>
    public class SoftKeyViewModel : INotifyPropertyChanged
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;
        private ISoftkey softkey;

        /// <summary>
        /// A view model whose command clicks the key (while the key is enabled).
        /// </summary>
        public SoftKeyViewModel([NotNull] ISoftkey softkey)
            : this(softkey, null, null)
        {
        }

        /// <summary>
        /// A view model whose command runs <paramref name="execute"/> while <paramref name="canExecute"/> answers true
        /// (the key is clicked instead when no action is given).
        /// </summary>
        public SoftKeyViewModel([NotNull] ISoftkey softkey, [CanBeNull] Action execute, [CanBeNull] Func<bool> canExecute)
        {
            this.softkey = softkey ?? throw new ArgumentNullException(nameof(softkey));
            this.execute = execute;
            this.canExecute = canExecute;
            this.Command = new SoftKeyCommand(this);
            this.softkey.PropertyChanged += this.OnSoftkeyPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The key shown (null after <see cref="CleanUp"/>).
        /// </summary>
        [CanBeNull]
        public ISoftkey Softkey => this.softkey;

        public string Text => this.softkey?.Text ?? string.Empty;

        public ImageSource Icon => this.softkey?.Icon;

        public bool HasIcon => this.softkey != null && this.softkey.HasIcon;

        public bool IsEnabled => this.softkey != null && this.softkey.IsEnabled;

        /// <summary>
        /// Runs the key's action; executable while the key is shown and (for a key without an action of its own) enabled.
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// Stops following the key: the view model no longer changes with it and its command does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (this.softkey == null)
            {
                return;
            }

            this.softkey.PropertyChanged -= this.OnSoftkeyPropertyChanged;
            this.softkey = null;
            ((SoftKeyCommand)this.Command).RaiseCanExecuteChanged();
        }

        private bool CanExecute()
        {
            if (this.softkey == null)
            {
                return false;
            }

            return this.execute != null ? this.canExecute?.Invoke() ?? true : this.softkey.IsEnabled;
        }

        private void Execute()
        {
            if (!this.CanExecute())
            {
                return;
            }

            if (this.execute != null)
            {
                this.execute();
            }
            else
            {
                this.softkey.Click();
            }
        }

        private void OnSoftkeyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The key's own notification names (Text, Icon, HasIcon, IsEnabled) are the names of this view model too.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(ISoftkey.IsEnabled))
            {
                ((SoftKeyCommand)this.Command).RaiseCanExecuteChanged();
            }
        }

        private sealed class SoftKeyCommand : ICommand
        {
            private readonly SoftKeyViewModel owner;

            public SoftKeyCommand(SoftKeyViewModel owner)
            {
                this.owner = owner;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) => this.owner.CanExecute();

            public void Execute(object parameter) => this.owner.Execute();

            public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
