/*
 * A label for a tree node that swaps a text block for a text box so its Text can be edited. Edit
 * mode starts on F2 from the tree, or on a single click on the already selected node once the
 * double-click time has passed. OnVisualParentChanged walks the visual tree to find the enclosing
 * TreeViewEx and TreeNodeViewEx and hooks the tree's KeyDown. The selection check, the timer and
 * the focus-restoring code all use these two fields. Each change of IsEditing, whether from a
 * binding or from inside, runs UpdateIsEditing. An edit is written to Text, deferred through the
 * dispatcher, only if it differs and any Validator accepts it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Ui.Controls
{
    /// <summary>
    /// Interaction logic for EditableNodeTextBlock.xaml
    /// </summary>
    public partial class EditableNodeTextBlock : UserControl
    {
        /// <summary>
        /// Defaults to true. When false, UpdateIsEditing takes the leaving branch even while
        /// IsEditing is true, so the text box never appears.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditableNodeTextBlock),
                new PropertyMetadata(true));

        public static readonly DependencyProperty ValidatorProperty =
            DependencyProperty.Register("Validator", typeof(IValidator), typeof(EditableNodeTextBlock),
                new PropertyMetadata(null));

        /// <summary>
        /// Binds two-way by default so a bound source sees the control leave edit mode on Enter,
        /// Escape or lost focus. Every change reaches UpdateIsEditing through OnIsEditingChanged.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing",
                typeof(bool),
                typeof(EditableNodeTextBlock),
                new FrameworkPropertyMetadata(false /* default value */,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsEditingChanged));

        /// <summary>
        /// Written only when an edit is committed; the text box holds the working copy until then.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableNodeTextBlock),
                new FrameworkPropertyMetadata(string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly DispatcherTimer editingClickTimer;
        private TreeViewEx tree;
        private TreeNodeViewEx nodeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableNodeTextBlock" /> class.
        /// </summary>
        public EditableNodeTextBlock()
        {
            this.InitializeComponent();

            // Set editing delay according to double-click timeout
            this.editingClickTimer = new DispatcherTimer();
            // Waiting 50 ms past the system double-click time lets the second click of a double
            // click arrive first and stop the timer. With a 500 ms double-click time, the timer
            // fires after 550 ms.
            this.editingClickTimer.Interval = TimeSpan.FromMilliseconds(GetDoubleClickTime() + 50);
            this.editingClickTimer.Tick += this.OnEditingClickTimerElapsed;
        }

        /// <summary>
        /// Returns the system double-click interval in milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetDoubleClickTime();

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this control supports editing.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)this.GetValue(IsEditableProperty); }
            set { this.SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Gets or sets the validator used for validating editing result.
        /// </summary>
        public IValidator Validator
        {
            get { return (IValidator)this.GetValue(ValidatorProperty); }
            set { this.SetValue(ValidatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control is in editing mode.
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)this.GetValue(IsEditingProperty); }
            set { this.SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text to display.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        #endregion Properties

        #region Tree

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Unhooks the previous tree before searching again, so a moved control leaves no
            // KeyDown handler on its old tree.
            if (this.tree != null)
            {
                this.tree.KeyDown -= this.OnTreeKeyDown;
            }

            // Either result may be null, for example when the control is detached or not inside a
            // TreeViewEx.
            this.FindTreeStuff(out var tree, out var nodeView);

            this.tree = tree;
            this.nodeView = nodeView;

            if (this.tree != null)
            {
                this.tree.KeyDown += this.OnTreeKeyDown;
            }
        }

        #endregion Tree

        #region Private member

        private static void OnIsEditingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EditableNodeTextBlock)d).UpdateIsEditing((bool)e.NewValue);
        }

        private void OnEditingClickTimerElapsed(object sender, EventArgs e)
        {
            this.editingClickTimer.Stop();

            // A button still held after the delay points to a press-and-hold, such as the start of
            // a drag, so editing is not entered.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            if (this.nodeView != null && !this.nodeView.Node.IsBeingDragged)
            {
                this.IsEditing = true;
            }
        }

        private void StartEditingTimer()
        {
            this.editingClickTimer.Start();
        }

        private void StopEditingTimer()
        {
            this.editingClickTimer.Stop();
        }

        private void OnTreeKeyDown(object sender, KeyEventArgs e)
        {
            // Every such control in the tree receives this event. The single-selection check lets
            // only the control of the one selected node enter edit mode.
            if (e.Key == Key.F2 && this.IsSingleSelectedNode())
            {
                this.IsEditing = true;
            }
        }

        private bool IsSingleSelectedNode()
        {
            // True only when exactly one node is selected and it is this control's node. Returns
            // false when the tree or node view was not found.
            return this.tree != null && this.nodeView != null
                                     && this.tree.SelectedNodes.Count == 1
                                     && this.tree.SelectedNodes[0] == this.nodeView.Node;
        }

        private void FindTreeStuff(out TreeViewEx foundTree, out TreeNodeViewEx foundNodeView)
        {
            foundTree = null;
            foundNodeView = null;

            // The walk stops at the first TreeViewEx. Each TreeNodeViewEx passed on the way
            // replaces the one recorded before it, and without a tree the loop runs to the root.
            DependencyObject current = VisualTreeHelper.GetParent(this);
            while (current != null)
            {
                if (current is TreeNodeViewEx nodeView)
                    foundNodeView = nodeView;
                else if (current is TreeViewEx tree)
                {
                    foundTree = tree;
                    return;
                }

                current = VisualTreeHelper.GetParent(current);
            }
        }

        private void UpdateIsEditing(bool isEditing)
        {
            // Are we entering edit mode?
            if (isEditing && this.IsEditable)
            {
                this.textBlock.Visibility = Visibility.Collapsed;
                this.textBox.Visibility = Visibility.Visible;
                // The box is loaded from Text on each entry, so text left over from a cancelled
                // edit never carries into the next one.
                this.textBox.Text = this.Text;
                this.textBox.Focus();
                // Focusing and selecting all lets the first keystroke replace the whole name.
                this.textBox.SelectAll();

                // These handlers live only while editing. Because the callback fires only on a
                // real value change, entering twice in a row cannot subscribe them twice.
                this.textBox.LostKeyboardFocus += this.OnTextBoxLostKeyboardFocus;
                this.textBox.TextChanged += this.OnTextBoxTextChanged;
                this.textBox.KeyDown += this.OnTextBoxKeyDown;
            }
            else
            {
                // Removing a handler that was never added is a no-op, so this branch also works
                // when edit mode was never entered.
                this.textBox.LostKeyboardFocus -= this.OnTextBoxLostKeyboardFocus;
                this.textBox.TextChanged -= this.OnTextBoxTextChanged;
                this.textBox.KeyDown -= this.OnTextBoxKeyDown;

                this.textBlock.Visibility = Visibility.Visible;
                this.textBox.Visibility = Visibility.Collapsed;
                this.errorPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Leaving edit mode first hides the box, but textBox.Text still holds the typed value for
        /// the comparison below. Input that fails validation is dropped without a message.
        /// </summary>
        private void OnTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Easy one
            this.IsEditing = false;

            // Was Text changed?
            if (this.textBox.Text != this.Text)
            {
                string error;

                // Is validation positive?
                if (this.Validator == null || this.Validator.IsValid(this.textBox.Text, out error))
                {
                    // Queued on the dispatcher, so Text is set after this handler returns, using
                    // the box text read at that time.
                    this.Dispatcher?.BeginInvoke(new Action(() => { this.Text = this.textBox.Text; }));
                }
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Event handlers may return after validation
            if (!this.IsEditing)
            {
                return;
            }

            // Validation positive?
            string error;
            // Validation on each change only shows or hides the error popup; it never writes Text.
            if (this.Validator == null || this.Validator.IsValid(this.textBox.Text, out error))
            {
                this.UpdateErrorInfo(null);
            }
            else
            {
                // Show error info
                this.UpdateErrorInfo(error);
            }
        }

        private void UpdateErrorInfo(string error)
        {
            // A null error clears the message text.
            this.errorTextBlock.Text = error ?? string.Empty;

            if (string.IsNullOrEmpty(error))
            {
                this.errorPopup.IsOpen = false;
            }
            else if (!this.errorPopup.IsOpen)
            {
                // Placement is set only when the popup opens. Further errors while it is open just
                // replace the message.
                this.errorPopup.PlacementTarget = this.textBox;
                this.errorPopup.IsOpen = true;
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Event handlers may return after validation
            if (!this.IsEditing)
            {
                return;
            }

            switch (e.Key)
            {
                // Enter finishes
                case Key.Enter:
                    // Unchanged text needs no validation; Enter simply leaves edit mode without
                    // writing Text.
                    if (this.textBox.Text == this.Text)
                    {
                        // Equal: forfeit editing
                        this.IsEditing = false;

                        // Xceed TreeView might loose focus
                        this.nodeView.Focus();
                    }
                    else
                    {
                        // Different: try to validate input

                        // Is validation positive?
                        string error;
                        // Enter does nothing when validation fails, so the box stays open and the
                        // error popup from TextChanged remains visible.
                        if (this.Validator == null || this.Validator.IsValid(this.textBox.Text, out error))
                        {
                            // Leaving edit mode before moving focus to the node detaches
                            // LostKeyboardFocus. The focus change therefore cannot trigger a
                            // second commit in OnTextBoxLostKeyboardFocus.
                            this.IsEditing = false;

                            // Xceed TreeView might loose focus
                            this.nodeView.Focus();

                            this.Dispatcher?.BeginInvoke(new Action(() => { this.Text = this.textBox.Text; }));
                        }
                    }

                    break;

                // Esc restores
                case Key.Escape:
                    // Escape discards the typed text: Text is not written, and the next edit
                    // reloads the box from Text.
                    this.IsEditing = false;

                    // Xceed TreeView might loose focus
                    this.nodeView.Focus();
                    break;
            }
        }

        /// <summary>
        /// Any mouse-down here cancels a pending edit. The second click of a double click has
        /// ClickCount 2, so it stops the timer without restarting it.
        /// </summary>
        private void OnTextBlockPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stop any remaining timers
            this.StopEditingTimer();

            // Tree focus state?
            if (this.tree != null && this.tree.IsKeyboardFocusWithin && e.ClickCount == 1 &&
                this.IsSingleSelectedNode())
            {
                // The first click, which selects the node, fails the single-selection or focus
                // check, so no edit starts. A later click on the selected node starts the timer.
                this.StartEditingTimer();
            }
        }

        #endregion Private member
    }
}
