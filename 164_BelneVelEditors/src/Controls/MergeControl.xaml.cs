namespace BelneVel.Editors.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using ICSharpCode.AvalonEdit.Rendering;

    using BelneVel.CoreUtil.Misc;
    using BelneVel.Editors.Merge;

    /// <summary>
    /// Provides an interface to show visual differences of two content texts.
    /// </summary>
    public partial class MergeControl : UserControl
    {
        /// <summary>
        /// Identifies the Direction dependency property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
                                    DependencyProperty.Register(
                                                        "Direction",
                                                        typeof(MergeDirection),
                                                        typeof(MergeControl),
                                                        new PropertyMetadata(
                                                                        MergeDirection.RightToLeft,
                                                                        new PropertyChangedCallback(OnDirectionChanged)));

        /// <summary>
        /// Identifies the UseHighlighting dependency property.
        /// </summary>
        public static readonly DependencyProperty UseHighlightingProperty =
                                    DependencyProperty.Register(
                                                        "UseHighlighting",
                                                        typeof(bool),
                                                        typeof(MergeControl),
                                                        new PropertyMetadata(
                                                                        true,
                                                                        new PropertyChangedCallback(OnUseHighlightingChanged)));

        readonly DelayInvoker delayInvoker;

        readonly SharedElementSelection sharedSelection;

        IList<IMergeElement> elements;

        IMergeManager mergeManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeControl"/> class.
        /// </summary>
        public MergeControl()
        {
            this.InitializeComponent();

            this.CommandBindings.Add(
                new System.Windows.Input.CommandBinding(
                    MergeCommands.Merge,
                    MergeCommands.ExecuteMerge,
                    MergeCommands.CanExecuteMerge));

            this.CommandBindings.Add(
                new System.Windows.Input.CommandBinding(
                    MergeCommands.MoveToNext,
                    MergeCommands.ExecuteMoveToNext,
                    MergeCommands.CanExecuteMoveToNext));

            this.CommandBindings.Add(
                new System.Windows.Input.CommandBinding(
                    MergeCommands.MoveToPrevious,
                    MergeCommands.ExecuteMoveToPrevious,
                    MergeCommands.CanExecuteMoveToPrevious));

            // Both editors are handed to one selection object, so selecting a difference in one
            // side also selects it in the other.
            this.sharedSelection = new SharedElementSelection(this.leftEditor, this.rightEditor);

            this.leftEditor.TextChanged += this.OnTextChanged;
            this.rightEditor.TextChanged += this.OnTextChanged;

            this.DataContext = this;

            // Edits in either editor restart the same 500 ms delay, so a burst of typing causes
            // one comparison after the typing pauses rather than one per keystroke.
            this.delayInvoker = new DelayInvoker(
                                    this.UpdateComparison,
                                    TimeSpan.FromMilliseconds(500));

            // The first comparison is queued instead of run here, because the merge manager is
            // normally set after construction and Compare needs it.
            this.delayInvoker.CallActionDelayed();
        }

        /// <summary>
        /// Event occurred when the merge elements have changed.
        /// </summary>
        public event EventHandler ElementsChanged;

        /// <summary>
        /// Gets the destination merge editor.
        /// </summary>
        /// <value>
        /// The destination merge editor.
        /// </value>
        /// <exception cref="System.InvalidOperationException">No destination editor available</exception>
        public MergeEditor DestinationEditor
        {
            get
            {
                // The left editor is checked first here, while SourceEditor checks the right
                // editor first. If both editors had the same mode, the two properties could return
                // the same editor.
                if (this.leftEditor.Mode == EditorMode.Destination)
                {
                    return this.leftEditor;
                }

                if (this.rightEditor.Mode == EditorMode.Destination)
                {
                    return this.rightEditor;
                }

                // Both editors get a mode in OnDirectionChanged, which runs only when Direction
                // changes from its default. Until then this getter depends on the modes the
                // editors start with.
                throw new InvalidOperationException("No destination editor available");
            }
        }

        /// <summary>
        /// Gets or sets the merge direction as enum value.
        /// </summary>
        public MergeDirection Direction
        {
            get
            {
                return (MergeDirection)this.GetValue(DirectionProperty);
            }

            set
            {
                this.SetValue(DirectionProperty, value);
            }
        }

        /// <summary>
        /// Gets the result of the last content comparison.
        /// </summary>
        public IList<IMergeElement> Elements
        {
            get
            {
                // Before the first successful comparison the field is null, and callers get a new
                // empty list instead of null. Adding items to that list does not store them in the
                // control.
                return this.elements ?? new List<IMergeElement>();
            }
        }

        /// <summary>
        /// Gets or sets the left editor content text.
        /// </summary>
        public string LeftContent
        {
            get
            {
                return this.leftEditor.Text;
            }

            set
            {
                this.leftEditor.Text = value;
            }
        }

        /// <summary>
        /// Gets the left merge editor.
        /// </summary>
        public MergeEditor LeftEditor
        {
            get
            {
                return this.leftEditor;
            }
        }

        /// <summary>
        /// Gets or sets the merge manager to use to detect differences.
        /// </summary>
        public IMergeManager MergeManager
        {
            get
            {
                return this.mergeManager;
            }

            set
            {
                // Setting the same manager again does nothing, so the text view services are not
                // removed and re-added.
                if (this.mergeManager == value)
                {
                    return;
                }

                this.mergeManager = value;
                this.ExchangeService(value);
            }
        }

        /// <summary>
        /// Gets or sets the right editor content text.
        /// </summary>
        public string RightContent
        {
            get
            {
                return this.rightEditor.Text;
            }

            set
            {
                this.rightEditor.Text = value;
            }
        }

        /// <summary>
        /// Gets the right merge editor.
        /// </summary>
        public MergeEditor RightEditor
        {
            get
            {
                return this.rightEditor;
            }
        }

        /// <summary>
        /// Gets the shared selection.
        /// </summary>
        public ISharedSelection SharedSelection
        {
            get
            {
                return this.sharedSelection;
            }
        }

        /// <summary>
        /// Gets the source merge editor.
        /// </summary>
        /// <value>
        /// The source merge editor.
        /// </value>
        /// <exception cref="System.InvalidOperationException">No source editor available</exception>
        public MergeEditor SourceEditor
        {
            get
            {
                if (this.rightEditor.Mode == EditorMode.Source)
                {
                    return this.rightEditor;
                }

                if (this.leftEditor.Mode == EditorMode.Source)
                {
                    return this.leftEditor;
                }

                throw new InvalidOperationException("No source editor available");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the highlighting of the content text should be used.
        /// </summary>
        public bool UseHighlighting
        {
            get
            {
                return (bool)this.GetValue(UseHighlightingProperty);
            }

            set
            {
                this.SetValue(UseHighlightingProperty, value);
            }
        }

        /// <summary>
        /// Loads a file into the left editor.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void LoadLeft(string fileName)
        {
            this.leftEditor.LoadFile(fileName);
        }

        /// <summary>
        /// Loads a file into the right editor.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void LoadRight(string fileName)
        {
            this.rightEditor.LoadFile(fileName);
        }

        /// <summary>
        /// Updates the comparison.
        /// </summary>
        internal void UpdateComparison()
        {
            this.Compare(this.LeftContent, this.RightContent);
        }

        /// <summary>
        /// Loads the file content from the given filename. If the file does not exist, an empty string will be returned.
        /// </summary>
        /// <param name="rightFileName">The file name.</param>
        /// <returns>
        /// The file content or an empty string when the file does not exist.
        /// </returns>
        static string LoadFile(string rightFileName)
        {
            // A missing file gives an empty string instead of an exception. A file that exists but
            // cannot be read still throws from ReadAllText.
            return File.Exists(rightFileName) ? File.ReadAllText(rightFileName) : string.Empty;
        }

        /// <summary>
        /// Handles the <see cref="E:DirectionChanged" /> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance the event handler is attached.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        static void OnDirectionChanged(
                            DependencyObject d,
                            DependencyPropertyChangedEventArgs e)
        {
            var mergeControl = d as MergeControl;

            if (mergeControl != null)
            {
                var newDirection = (MergeDirection)e.NewValue;
                // RightToLeft makes the left editor the destination and the right editor the
                // source. Any other direction makes the right editor the destination.
                mergeControl.leftEditor.Mode = newDirection == MergeDirection.RightToLeft ? EditorMode.Destination : EditorMode.Source;
                mergeControl.rightEditor.Mode = newDirection == MergeDirection.RightToLeft ? EditorMode.Source : EditorMode.Destination;
                // The comparison runs at once instead of after the delay, so highlighting matches
                // the new roles straight away.
                mergeControl.UpdateComparison();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:UseHighlightingChanged" /> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance the event handler is attached.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        static void OnUseHighlightingChanged(
                                DependencyObject d,
                                DependencyPropertyChangedEventArgs e)
        {
            var mergeControl = d as MergeControl;

            if (mergeControl != null)
            {
                // Both editors always get the same value, so the two sides never differ in
                // highlighting.
                mergeControl.leftEditor.HighlightingEnabled = (bool)e.NewValue;
                mergeControl.rightEditor.HighlightingEnabled = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Compares the specified left content.
        /// </summary>
        /// <param name="leftContent">Content of the left.</param>
        /// <param name="rightContent">Content of the right.</param>
        void Compare(string leftContent, string rightContent)
        {
            try
            {
                // With RightToLeft the right text is the source and the left text the destination;
                // otherwise the roles are swapped, matching the editor modes set in
                // OnDirectionChanged.
                var sourceContent = this.Direction == MergeDirection.RightToLeft ? rightContent : leftContent;
                var destinationContent = this.Direction == MergeDirection.RightToLeft ? leftContent : rightContent;

                // The manager receives the destination first and the source second, so the element
                // sides Destination and Source follow that order.
                this.elements = this.MergeManager.ComputeElements(destinationContent, sourceContent);
                this.UpdateEditors(this.elements);

                // Listeners are told only after both editors hold the new elements, so handlers
                // reading Elements and the editors see the same state.
                this.ElementsChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // A failing comparison, including a missing merge manager, is written to the trace
                // and leaves both editors with no differences. The elements field keeps its
                // previous value and ElementsChanged is not raised.
                Trace.WriteLine(ex.ToString());

                this.UpdateEditors(new IMergeElement[0]);
            }
        }

        /// <summary>
        /// Exchanges the service of the AvalonEdit editors with the specified merge manager.
        /// </summary>
        /// <param name="manager">The merge manager.</param>
        void ExchangeService(IMergeManager manager)
        {
            // The old manager is removed before the new one is added, so each text view keeps at
            // most one IMergeManager service. Passing null leaves the views without one.
            this.leftEditor.TextArea.TextView.Services.RemoveService(typeof(IMergeManager));
            if (manager != null)
            {
                this.leftEditor.TextArea.TextView.Services.AddService(typeof(IMergeManager), manager);
            }

            this.rightEditor.TextArea.TextView.Services.RemoveService(typeof(IMergeManager));
            if (manager != null)
            {
                this.rightEditor.TextArea.TextView.Services.AddService(typeof(IMergeManager), manager);
            }
        }

        void OnScrollBarScrolled(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
        }

        void OnTextChanged(object sender, EventArgs e)
        {
            this.delayInvoker.CallActionDelayed();
        }

        /// <summary>
        /// Updates the elements resulting in a selecting of the corresponding text areas and in a redraw action.
        /// </summary>
        /// <param name="elements">The elements.</param>
        void UpdateEditors(IList<IMergeElement> elements)
        {
            // A null or empty list is replaced by a new empty array, so the editors always get a
            // list they can read and their old highlighting is cleared.
            if (elements == null || elements.Count == 0)
            {
                this.leftEditor.Update(new IMergeElement[0]);
                this.rightEditor.Update(new IMergeElement[0]);
                return;
            }

            this.leftEditor.Update(elements);
            this.rightEditor.Update(elements);
        }
    }
}
