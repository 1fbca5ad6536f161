using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using JetBrains.Annotations;

namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Control for selecting source or target side when the changes between two revisions are not
    ///     equal, only available in the MergeMode.
    /// </summary>
    /// 
    /// <threadsafety static="true" instance="false" />
    public partial class MergeModeControl : INotifyPropertyChanged
    {
        /// <summary>
        ///     Identifies the Action dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register(
                nameof(Action),
                typeof(MergeAction),
                typeof(MergeModeControl),
                null);

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeModeControl" /> class.
        /// </summary>
        public MergeModeControl()
        {
            // Loads the markup for this partial class.
            InitializeComponent();
        }

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Gets the action.
        /// </summary>
        /// 
        /// <value>
        ///     The action.
        /// </value>
        public MergeAction Action
        {
            get
            {
                // Action is registered without metadata, so no change callback runs and
                // PropertyChanged is not raised for it. Bindings see changes through the
                // dependency property itself.
                return (MergeAction)GetValue(ActionProperty);
            }

            set
            {
                SetValue(ActionProperty, value);
            }
        }

        /// <summary>
        ///     Called when a property has been changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling member's name when none is passed. Nothing is
            // raised while no handler is attached.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
