namespace LanviTix.Properties.Editors.ProcessSequence
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ViewModels;

    /// <summary>
    /// Interaction logic for ProcessSequenceItemEditor.xaml
    /// </summary>
    public partial class ProcessSequenceItemEditor : UserControl, IPropertyItemEditor
    {
        #region Constants and Fields

        /// <summary>
        /// Read-only registration means only this class, which holds the key, can set the value;
        /// bindings can still read it through DisplayNameProperty.
        /// </summary>
        private static readonly DependencyPropertyKey DisplayNamePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(DisplayName), typeof(string), typeof(ProcessSequenceItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// The display name dependency property.
        /// </summary>
        public static DependencyProperty DisplayNameProperty = DisplayNamePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IdPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Id), typeof(string), typeof(ProcessSequenceItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// The id dependency property.
        /// </summary>
        public static DependencyProperty IdProperty = IdPropertyKey.DependencyProperty;

        /// <summary>
        /// Side length in device-independent units of the square top-left region taken as the
        /// expander's toggle button. It is shared by process and step expanders and is measured
        /// from the first mouse capture.
        /// </summary>
        private double expButtonAreaLength = 0;
        /// <summary>
        /// While an EventLocked flag is set, that level's Expanded and Collapsed handlers skip the
        /// rollback. A RollbackActive flag stops the handler from reacting to its own reset of
        /// IsExpanded. An ExpandingAllowed flag permits a change only when the last press fell
        /// inside the toggle square.
        /// </summary>
        private bool isProcessEventLocked = false;
        private bool isProcessExpandingAllowed = false;
        private bool isProcessRollbackActive = false;
        private bool isStepEventLocked = false;
        private bool isStepExpandingAllowed = false;
        private bool isStepRollbackActive = false;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSequenceItemEditor"/> class.
        /// </summary>
        public ProcessSequenceItemEditor()
        {
            this.InitializeComponent();

            // Until Load succeeds, Id is the type name and DisplayName is empty.
            this.Id = this.GetType().Name;
            this.DisplayName = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPropertyItemEditor"/> supports multi selection.
        /// </summary>
        /// <value><c>true</c> if multi selection is supported; otherwise, <c>false</c>.</value>
        public bool MultiSelectionSupport => false;

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get
            {
                return (string)this.GetValue(DisplayNameProperty);
            }

            private set
            {
                this.SetValue(DisplayNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get
            {
                return (string)this.GetValue(IdProperty);
            }

            private set
            {
                this.SetValue(IdPropertyKey, value);
            }
        }

        #endregion

        #region IPropertyItemEditor Implementation

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Only a ProcessSequenceViewModel created by Load is disposed, so its selection
            // handler is detached from the selection manager.
            if (this.DataContext is ProcessSequenceViewModel disposableViewModel)
            {
                disposableViewModel.Dispose();
                this.DataContext = null;
            }
        }

        /// <summary>
        /// Loads the specified property item.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public void Load(IPropertyItem propertyItem)
        {
            // Only the first selected object is used. When it is not IProcessSequenceData, the
            // method returns early and the previous DataContext, Id and DisplayName stay in place.
            var processSequenceData = propertyItem?.SelectedObjects?[0]?.Value as Data.IProcessSequenceData;
            if (processSequenceData == null)
            {
                return;
            }

            this.Close();
            this.DataContext = new ProcessSequenceViewModel(processSequenceData);

            this.Id = propertyItem.Name;
            this.DisplayName = propertyItem.DisplayName;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Deletes the process selections.
        /// </summary>
        /// <param name="processViewModel">The process view model.</param>
        private void DeleteProcessSelections(ProcessViewModel processViewModel)
        {
            // Clearing the process's selected step and every step's selected element leaves
            // nothing selected below this process.
            processViewModel.SelectedStep = null;
            foreach (var currentProcessStepViewModel in processViewModel.Steps)
            {
                this.DeleteStepSelections(currentProcessStepViewModel);
            }
        }

        /// <summary>
        /// Deletes the step selections.
        /// </summary>
        /// <param name="processStepViewModel">The process step view model.</param>
        private void DeleteStepSelections(StepViewModel processStepViewModel)
        {
            processStepViewModel.SelectedProcessSequenceElement = null;
        }

        /// <summary>
        /// Called when Expander is collapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnProcessCollapsed(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander == null)
            {
                return;
            }

            if (this.isProcessRollbackActive || this.isProcessEventLocked)
            {
                return;
            }

            // A change that did not start from a press on the toggle square is reverted by setting
            // IsExpanded back. The rollback flag keeps the resulting Collapsed or Expanded event
            // from reverting the revert.
            if (!this.isProcessExpandingAllowed)
            {
                this.isProcessRollbackActive = true;
                expander.IsExpanded = true;
                this.isProcessRollbackActive = false;
            }
        }

        /// <summary>
        /// Called when Expander is expanded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnProcessExpanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander == null)
            {
                return;
            }

            if (this.isProcessRollbackActive || this.isProcessEventLocked)
            {
                return;
            }

            if (!this.isProcessExpandingAllowed)
            {
                this.isProcessRollbackActive = true;
                expander.IsExpanded = false;
                this.isProcessRollbackActive = false;
            }
        }

        /// <summary>
        /// Called when Expander got mouse capture.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnProcessMouseCapture(object sender, MouseEventArgs e)
        {
            var expanderControl = sender as Expander;
            if (expanderControl == null)
            {
                return;
            }

            // Positions are relative to the expander, so the square from (0,0) to
            // (expButtonAreaLength, expButtonAreaLength) stands for the toggle button.
            var xPosition = e.GetPosition(expanderControl).X;
            var yPosition = e.GetPosition(expanderControl).Y;

            // FORE-16369: cleanup the save of the expander button length, before the first expansion the ActualHeight is
            // 29 and 53 after the first expansion; thus, we have to ensure that the initial detected height is always used instead.
            if (this.expButtonAreaLength <= 0 || !expanderControl.IsExpanded)
            {
                // The height is measured again whenever the expander is collapsed, so the
                // collapsed header height is used rather than the taller expanded size. For
                // example, a header 29 high gives a toggle square of 29 by 29.
                this.expButtonAreaLength = expanderControl.ActualHeight;
            }

            // Disable expanding or collapsing of the process if the toggle button is pressed but something else is expanded or collasped.
            if (xPosition > this.expButtonAreaLength && yPosition > this.expButtonAreaLength)
            {
                return;
            }

            // The four quadrants around the square behave as follows. Inside (x<L, y<L): expand or
            // collapse is allowed and events are locked. Header to the right (x>L, y<L): select
            // with events unlocked. Below (x<L, y>L): select with events locked. A press exactly
            // on a boundary matches none of these strict comparisons.
            this.isProcessExpandingAllowed = xPosition < this.expButtonAreaLength && yPosition < this.expButtonAreaLength;
            this.isProcessEventLocked = xPosition < this.expButtonAreaLength || yPosition > this.expButtonAreaLength;
            // While a process expander is being handled, step expanders must not roll back,
            // because expanding a process also raises events from the steps inside it.
            this.isStepEventLocked = true;

            // The same quadrant tests for the step level, except that there is no early return
            // when the press is below and to the right.
            var isSelectionAllowed = (xPosition > this.expButtonAreaLength && yPosition < this.expButtonAreaLength) ||
                                     (xPosition < this.expButtonAreaLength && yPosition > this.expButtonAreaLength);

            this.UpdateSelction(expanderControl, isSelectionAllowed);
        }

        /// <summary>
        /// Called when Expander is collapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnStepCollapsed(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander == null)
            {
                return;
            }

            if (this.isStepRollbackActive || this.isStepEventLocked)
            {
                return;
            }

            if (!this.isStepExpandingAllowed)
            {
                this.isStepRollbackActive = true;
                expander.IsExpanded = true;
                this.isStepRollbackActive = false;
            }
        }

        /// <summary>
        /// Called when Expander is expanded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnStepExpanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander == null)
            {
                return;
            }

            if (this.isStepRollbackActive || this.isStepEventLocked)
            {
                return;
            }

            if (!this.isStepExpandingAllowed)
            {
                this.isStepRollbackActive = true;
                expander.IsExpanded = false;
                this.isStepRollbackActive = false;
            }
        }

        /// <summary>
        /// Called when Expander got mouse capture.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnStepMouseCapture(object sender, MouseEventArgs e)
        {
            var expanderControl = sender as Expander;
            if (expanderControl == null)
            {
                return;
            }

            var xPosition = e.GetPosition(expanderControl).X;
            var yPosition = e.GetPosition(expanderControl).Y;

            // FORE-16369: cleanup the save of the expander button length, before the first expansion the ActualHeight is
            // 29 and 53 after the first expansion; thus, we have to ensure that the initial detected height is always used instead.
            if (this.expButtonAreaLength <= 0 || !expanderControl.IsExpanded)
            {
                this.expButtonAreaLength = expanderControl.ActualHeight;
            }

            this.isStepExpandingAllowed = xPosition < this.expButtonAreaLength && yPosition < this.expButtonAreaLength;
            this.isStepEventLocked = xPosition < this.expButtonAreaLength || yPosition > this.expButtonAreaLength;
            // Capture on a step expander can also reach the process expander that holds it, so
            // process rollbacks are suppressed for this interaction.
            this.isProcessEventLocked = true;

            var isSelectionAllowed = (xPosition > this.expButtonAreaLength && yPosition < this.expButtonAreaLength) ||
                                     (xPosition < this.expButtonAreaLength && yPosition > this.expButtonAreaLength);

            this.UpdateSelction(expanderControl, isSelectionAllowed);
        }

        /// <summary>
        /// Updates the selction.
        /// </summary>
        /// <param name="expander">The expander.</param>
        /// <param name="isSelectionAllowed">if set to <c>true</c> [is selection allowed].</param>
        private void UpdateSelction(Expander expander, bool isSelectionAllowed)
        {
            // A step is checked before a process because each expander's DataContext is one or the
            // other. When a press on the toggle expands an item, that item's child selections are
            // cleared and no new selection is made.
            var model = expander.DataContext as StepViewModel;
            if (model != null)
            {
                if (isSelectionAllowed)
                {
                    this.DeleteStepSelections(model);
                    model.ParentViewModel.SelectedStep = model;
                }
                else if (this.isStepExpandingAllowed && expander.IsExpanded)
                {
                    this.DeleteStepSelections(model);
                }
            }
            else
            {
                var processModel = expander.DataContext as ProcessViewModel;
                if (processModel != null)
                {
                    if (isSelectionAllowed)
                    {
                        this.DeleteProcessSelections(processModel);
                        processModel.ParentViewModel.SelectedProcess = processModel;
                    }
                    else if (this.isProcessExpandingAllowed && expander.IsExpanded)
                    {
                        this.DeleteProcessSelections(processModel);
                    }
                }
            }
        }
        #endregion
    }
}
