/*
 * Exposes five dependency properties for a progress display: a text, an integer value, an
 * indeterminate flag, and error and warning flags. Each CLR property only wraps GetValue and
 * SetValue on its registered dependency property. Bindings, styles and animations that set a
 * dependency property directly do not pass through these wrappers, so code placed in the setters
 * would not run for them.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// Interaktionslogik für ProgressInfoControl.xaml
    /// </summary>
    public partial class ProgressInfoControl : UserControl
    {
        /// <summary>
        /// A null argument binds to the PropertyChangedCallback overload of
        /// FrameworkPropertyMetadata, because that overload is more specific than the object one.
        /// So no callback is registered, and each default is the type's default: null for the text,
        /// 0 for the value and false for the flags.
        /// </summary>
        public static readonly DependencyProperty ProgressTextProperty =
             DependencyProperty.Register("ProgressText", typeof(string), typeof(ProgressInfoControl), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ProgressValueProperty =
             DependencyProperty.Register("ProgressValue", typeof(int), typeof(ProgressInfoControl), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ProgressIndeterminateProperty =
             DependencyProperty.Register("ProgressIndeterminate", typeof(bool), typeof(ProgressInfoControl), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ShowErrorProperty =
             DependencyProperty.Register("ShowError", typeof(bool), typeof(ProgressInfoControl), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ShowWarningProperty =
             DependencyProperty.Register("ShowWarning", typeof(bool), typeof(ProgressInfoControl), new FrameworkPropertyMetadata(null));

        public ProgressInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property is registered as int with a default of 0, so the unboxing cast reads a
        /// number even before anything has been set.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return (int)GetValue(ProgressValueProperty);
            }
            set
            {
                SetValue(ProgressValueProperty, value);
            }
        }
        public string ProgressText
        {
            get
            {
                return (string)GetValue(ProgressTextProperty);
            }
            set
            {
                SetValue(ProgressTextProperty, value);
            }
        }
        public bool ProgressIndeterminate
        {
            get
            {
                return (bool)GetValue(ProgressIndeterminateProperty);
            }
            set
            {
                SetValue(ProgressIndeterminateProperty, value);
            }
        }

        /// <summary>
        /// ShowWarning and ShowError are independent flags that both start false; nothing here
        /// stops both from being set at the same time.
        /// </summary>
        public bool ShowWarning
        {
            get
            {
                return (bool)GetValue(ShowWarningProperty);
            }
            set
            {
                SetValue(ShowWarningProperty, value);
            }
        }

        public bool ShowError
        {
            get
            {
                return (bool)GetValue(ShowErrorProperty);
            }
            set
            {
                SetValue(ShowErrorProperty, value);
            }
        }
    }
}
