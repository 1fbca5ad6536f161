using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using JetBrains.Annotations;
using System;

namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Control for selecting target revision and the source revision side when the changes between two revisions are not
    ///     equal.
    /// </summary>
    /// 
    /// <threadsafety static="true" instance="false" />
    public partial class MergeSelectionControl : INotifyPropertyChanged
    {
        /// <summary>
        ///     Identifies the Execute dependency property.
        /// </summary>
        public static readonly DependencyProperty ExecuteProperty =
            DependencyProperty.Register(
                nameof(Execute),
                typeof(bool?),
                typeof(MergeSelectionControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        ///     Identifies the Action property.
        /// </summary>
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register(
                nameof(Action),
                typeof(MergeAction),
                typeof(MergeSelectionControl),
                new FrameworkPropertyMetadata(OnEnabledStateChanged));

        /// <summary>
        ///     Identifies the Status property.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(
                nameof(Status),
                typeof(MergeStatus),
                typeof(MergeSelectionControl),
                new FrameworkPropertyMetadata(OnEnabledStateChanged));

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeSelectionControl" /> class.
        /// </summary>
        public MergeSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Gets a value indicating whether this instance can be executed.
        /// </summary>
        /// 
        /// <value>
        ///     <see langword="true" /> if this instance can be executed; otherwise, <see langword="false" />.
        /// </value>
        public bool CanExecute
        {
            get
            {
                // A null Status puts no restriction on execution, and Action alone decides. An
                // Action of None never allows execution.
                if(Status != null)
                {
                    return Status.IsEnabled && Action != MergeAction.None;
                }

                return Action != MergeAction.None;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the revision on the right side should be applied to working copy.
        /// </summary>
        /// 
        /// <value>
        ///     <see langword="true" /> if [execute-on-checkout]; otherwise, <see langword="false" />.
        /// </value>
        public bool? Execute
        {
            get
            {
                // Defaults to false and binds two-way unless a binding says otherwise, so toggling
                // the bound control writes back to the source. Being nullable, it can also carry
                // null.
                return (bool?)GetValue(ExecuteProperty);
            }

            set
            {
                SetValue(ExecuteProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the action.
        /// </summary>
        /// 
        /// <value>
        ///     The action.
        /// </value>
        public MergeAction Action
        {
            get
            {
                return (MergeAction)GetValue(ActionProperty);
            }

            set
            {
                SetValue(ActionProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the status of the notification.
        /// </summary>
        /// 
        /// <value>
        ///     The status.
        /// </value>
        public MergeStatus Status
        {
            get
            {
                return (MergeStatus)GetValue(StatusProperty);
            }

            set
            {
                SetValue(StatusProperty, value);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance has a notification.
        /// </summary>
        /// 
        /// <value>
        ///     <see langword="true" /> if this instance has notification; otherwise, <see langword="false" />.
        /// </value>
        public bool HasNotification
        {
            get
            {
                // False when there is no Status. Otherwise any notification type other than None
                // counts.
                return Status != null && Status.NotificationType != NotificationType.None;
            }
        }

        /// <summary>
        ///     Called when a property has been changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Handles the EnabledStateChanged event of the owner control.
        /// </summary>
        /// 
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// 
        /// <param name="args">
        ///     The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.
        /// </param>
        private static void OnEnabledStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // CanExecute and HasNotification are computed from Action and Status and have no
            // dependency property of their own. Both are therefore re-announced whenever either
            // input changes, and any new input to them needs this callback too.
            var control = sender as MergeSelectionControl;
            if (control == null)
            {
                // Any other sender is ignored without error.
                return;
            }

            // Only assigning a different Status object reaches this point. Changing IsEnabled or
            // NotificationType on the same instance raises nothing, because those are plain
            // properties.
            control.OnPropertyChanged(nameof(CanExecute));
            control.OnPropertyChanged(nameof(HasNotification));
        }
    }
}
