namespace BelneVel.Common.Technology.InlineFormGeneration
{
    using BelneVel.Common.KfdXml.InlineForms;
    using BelneVel.Common.KfdXml.Model;
    using BelneVel.Common.KfdXml.ParameterLists;
    using BelneVel.Common.KfdXml.PopupBoxes;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The standard implementation of the InlineFormGenerator.
    /// </summary>
    public class InlineFormGeneratorImpl : InlineFormGenerator
    {
        #region Fields

        /// <summary>
        /// Collects key/value pairs reported through NotifyChange; the same instance is handed out
        /// by GetChangedValues, so callers see later changes too.
        /// </summary>
        private readonly InlineFormParameters changedValues;
        private readonly IServiceProvider site;
        private string currentGroupId;
        private IParameterList paramListService;
        /// <summary>
        /// True while a parameter list is being shown or a pop-up change is being applied; the
        /// close paths skip unsubscribing while it is set.
        /// </summary>
        private bool parameterListChanging;
        /// <summary>
        /// Set only during RefreshVisibleParameterList so that the close event raised by re-showing
        /// the list is ignored rather than treated as a real close.
        /// </summary>
        private bool refreshingParameterList;
        /// <summary>
        /// Nesting depth of SuspendRefreshInlineForm calls; RefreshInlineForm does nothing while it
        /// is above zero.
        /// </summary>
        private int suspendRefreshCounter;
        private string title;
        /// <summary>
        /// Wrapper around the generated InlineFormControl; stays null until GenerateControl runs,
        /// and methods that cast its Content depend on that having happened.
        /// </summary>
        private ContentControl wrapperControl;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormGeneratorImpl"/> class.
        /// </summary>
        /// <param name="site">The service provider.</param>
        /// <param name="resources">The resource provider.</param>
        public InlineFormGeneratorImpl(IServiceProvider site, ResourceProvider resources)
            : base(resources)
        {
            this.site = site;
            // The generator is its own root, so children created with "this" reach the same
            // instance through Generator.
            this.Generator = this;
            this.changedValues = new InlineFormParameters();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ParameterListService object.
        /// </summary>
        public override IParameterList ParameterListService
        {
            get
            {
                // Resolved lazily on first use; GetService throws when the service is missing, so
                // this never returns null once it has been read.
                if (this.paramListService == null)
                {
                    this.paramListService = this.GetService<IParameterList>();
                }

                return this.paramListService;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adds a group to the root of this InlineFormGenerator.
        /// </summary>
        /// <returns>The group added to the InlineForm.</returns>
        public override InlineFormGroup AddGroup()
        {
            var fieldSet = new InlineFormGroup(false, this.resources, this)
                               {
                                   Key = Guid.NewGuid().ToString()
                               };

            this.Children.Add(fieldSet);
            return fieldSet;
        }

        /// <summary>
        /// Adds a group to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the group within the InlineForm.</param>
        /// <returns>The group added to the InlineForm.</returns>
        public override InlineFormGroup AddGroup(string key)
        {
            // Null or empty keys are replaced by a fresh GUID so every root child has a key for
            // XML output and change tracking.
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var fieldSet = new InlineFormGroup(false, this.resources, this) { Key = key };
            this.Children.Add(fieldSet);
            return fieldSet;
        }

        /// <summary>
        /// Adds ParameterListButl to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the child within the InlineForm.</param>
        /// <param name="structures">Structures required for items within the ParameterList</param>
        /// <returns>The ParameterListButton added to the InlineForm</returns>  
        public override InlineFormParameterListButton AddParameterListButton(string key, params GenericStructure[] structures)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            return this.AddParameterListButton(key, null, null, structures);
        }

        /// <summary>
        /// Adds ParameterListButl to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the child within the InlineForm</param>
        /// <param name="onChanged">Action called when the value of the Child was changed. </param>
        /// <param name="onParameterListClosing">Action that is called when the ParamterList was closed.</param>
        /// <param name="structures">Structures required for items within the ParameterList.</param>
        /// <returns>The ParameterListButton added to the InlineForm.</returns>
        public override InlineFormParameterListButton AddParameterListButton(string key, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var paramButton = new InlineFormParameterListButton(onParameterListClosing, onChanged, this.resources, this)
                                  {
                                      Key = key
                                  };
            this.Children.Add(paramButton);

            // A single structure and several structures go through different InitializeFrom
            // overloads; with none, the list is left uninitialised.
            if (structures.Length == 1)
            {
                paramButton.ParameterList.InitializeFrom(structures[0]);
            }
            else if (structures.Length != 0)
            {
                paramButton.ParameterList.InitializeFrom(structures);
            }

            return paramButton;
        }

        /// <summary>
        /// Checks if there are fields that have errors in the InlineForm.
        /// </summary>
        /// <param name="messages">An object to open message boxes.</param>
        /// <returns>Returns true if there are no fields that have errors in the InlineForm.</returns>
        public override bool CheckInlineformForErrorsAndWriteMessage(Messages messages)
        {
            // Pending cell edits are committed first so their validation state is included in the
            // error list.
            this.UpdatePendingInputs();
            // Passing true closes the pop-up list only if its values are valid; the return value
            // is not used here.
            this.ParameterListService.Hide(true);
            var errorMessages = this.GetErrorsOfInlineform();

            if ((errorMessages != null) && (errorMessages.Count > 0))
            {
                var message = new StringBuilder();
                bool first = true;
                foreach (var msg in errorMessages)
                {
                    // Add newline to the message except for the first time.
                    if (!first)
                    {
                        message.AppendLine();
                    }
                    else
                    {
                        first = false;
                    }

                    message.Append(msg);
                }

                // Returns true only when the user answers Yes, meaning they accept closing despite
                // the listed errors.
                return messages.ShowMessageBoxFromModule("TechHandler", "TechHandlerDialogCaption", "DialogAskForCloseIfFieldsHaveErrors", MessageBoxButtons.Yes | MessageBoxButtons.No, MessageBoxSymbols.Question, message.ToString()) == MessageBoxButtons.Yes;
            }

            return true;
        }

        /// <summary>
        /// Removes all content from the InlineForm.
        /// </summary>
        public override void Clear()
        {
            // An empty handle means no parameter list is shown, so there is nothing to close or
            // unsubscribe.
            if (!string.IsNullOrEmpty(this.ParameterListService.Handle))
            {
                // Close params list if one still exists.
                InlineFormParameterListButton paramList = this.GetActiveParamList();
                if (paramList != null)
                {
                    // Call closing if a closing action was specified.
                    if (paramList.OnClosing != null)
                    {
                        paramList.OnClosing();
                    }

                    // Unsubscribe if this was not done while closing the ParameterList.
                    if (!this.parameterListChanging)
                    {
                        this.ParameterListService.ParametersChanging -= this.OnParameterListChanging;
                        this.ParameterListService.ParameterListClosed -= this.OnParameterListClosed;
                    }
                }

                this.ParameterListService.Hide(false);
            }

            // Children are cleared after the list is closed because GetActiveParamList finds the
            // open list by searching the children.
            this.Children.Clear();
        }

        /// <summary>
        /// Closes the ParameterList if one was created and has an visible and opened state.
        /// </summary>
        /// <param name="closeOnlyIfValuesAreValid">If set do the ParameterList is only closed if all field values are valid. </param>
        /// <returns>True when the ParameterList was closed.</returns>
        public override bool CloseVisibleParameterList(bool closeOnlyIfValuesAreValid)
        {
            return this.ParameterListService != null && this.ParameterListService.Hide(closeOnlyIfValuesAreValid);
        }

        /// <summary>
        /// Generates the InlineFormControl including all of the added children.
        /// </summary>
        /// <param name="inlineFormTitle">The name of the InlineForm.</param>
        /// <returns>The InlineFormControl.</returns>
        public override Control GenerateControl(string inlineFormTitle)
        {
            return this.GenerateControl(inlineFormTitle, string.Empty);
        }

        /// <summary>
        /// Generates the InlineFormControl including all of the added children.
        /// </summary>
        /// <param name="inlineFormTitle">The name of the InlineForm.</param>
        /// <param name="defaultFieldIndex">The key of field selected by default.</param>
        /// <returns>The InlineFormControl.</returns>
        public override Control GenerateControl(string inlineFormTitle, string defaultFieldIndex)
        {
            this.title = inlineFormTitle;
            var inlineformFactory = this.GetService<IInlineFormFactory>();

            // Use default field index or set it to the first field.
            var defaultFieldId = this.GetKeyForChildIndex(defaultFieldIndex);
            string xml = this.CreateXmlFromChildren(defaultFieldId);

            // 500 is passed to the factory unchanged; its meaning is defined by
            // IInlineFormFactory.
            var control = inlineformFactory.CreateInlineFormWPFControl<InlineFormControl>(xml, 500);

            control.KeyboardAdapter = new InlineFormPopupKeyboardAdapter(control, this.site);
            var innerInlineForm = control.InlineForm;
            if (innerInlineForm != null)
            {
                innerInlineForm.CurrentFieldIndexChanged += this.OnCurrentFieldIndexChanged;
                innerInlineForm.FieldValueChanging += this.OnFieldValueChanging;
                innerInlineForm.RequestParameterList += this.OnParameterList;
            }

            // Unloading the control detaches the three form handlers so the control does not keep
            // calling into this generator.
            control.Unloaded += this.OnControlUnloaded;
            this.wrapperControl = new ContentControl { Content = control };

            return this.wrapperControl;
        }

        /// <summary>
        /// Gets all values that are not set to default.
        /// </summary>
        /// <returns>All changed values.</returns>
        public override InlineFormParameters GetChangedValues()
        {
            return this.changedValues;
        }

        /// <summary>
        /// Gets all error messages that are currently shown.
        /// </summary>
        /// <returns>All current error messages.</returns>
        public override List<string> GetErrorsOfInlineform()
        {
            // Requires GenerateControl to have run; a null wrapperControl throws here.
            var inlineFormControl = (InlineFormControl)this.wrapperControl.Content;
            var messages = new List<string>();
            foreach (var field in inlineFormControl.InlineForm.AllFields)
            {
                if (!field.IsInputValid)
                {
                    string message = field.InvalidInputMessageText;
                    if (string.IsNullOrEmpty(message))
                    {
                        // Every invalid field must provide a message; an empty one is treated as a
                        // programming error, not as a blank entry.
                        throw new InvalidOperationException("Inline form with error does not provide an error text.");
                    }

                    messages.Add(message);
                }
            }

            // Errors from the pop-up parameter list follow the form's own field errors.
            messages.AddRange(this.ParameterListService.GetErrors());
            return messages;
        }

        /// <summary>
        /// Gets a service from the given service provider.
        /// </summary>
        /// <typeparam name="T">The type of the requested service.</typeparam>
        /// <returns>The service.</returns>
        public override T GetService<T>()
        {
            // A service that is missing, or not of type T, both produce the same exception instead
            // of a null.
            var requestedObject = this.site.GetService(typeof(T)) as T;
            if (requestedObject == null)
            {
                throw new InvalidOperationException("The service of type " + typeof(T) + " could not be aquired.");
            }

            return requestedObject;
        }

        /// <summary>
        /// Gets the visible parameter list.
        /// </summary>
        /// <returns>The visible paramter list.</returns>
        public override InlineFormParameterList GetVisibleParameterList()
        {
            InlineFormParameterListButton paramList = this.GetActiveParamList();
            return paramList == null ? null : paramList.ParameterList;
        }

        /// <summary>
        /// Inserts a group to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="index">The index to insert the child.</param>
        /// <returns>The group added to the InlineForm.</returns>
        public override InlineFormGroup InsertGroup(int index)
        {
            var fieldSet = new InlineFormGroup(false, this.resources, this)
            {
                Key = Guid.NewGuid().ToString()
            };

            // Unlike AddGroup(), this overload accepts index as given; an index outside 0..Count
            // makes List.Insert throw.
            this.Children.Insert(index, fieldSet);
            return fieldSet;
        }

        /// <summary>
        /// Inserts a group to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the group within the InlineForm.</param>
        /// <param name="index">The index to insert the child.</param>
        /// <returns>The group added to the InlineForm.</returns>
        public override InlineFormGroup InsertGroup(string key, int index)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var fieldSet = new InlineFormGroup(false, this.resources, this)
            {
                Key = key
            };

            this.Children.Insert(index, fieldSet);
            return fieldSet;
        }

        /// <summary>
        /// Inserts ParameterListButton to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the child within the InlineForm.</param>
        /// <param name="index">The index to insert the child.</param>
        /// <param name="structures">Structures required for items within the ParameterList.</param>
        /// <returns>The ParameterListButton added to the InlineForm.</returns>
        public override InlineFormParameterListButton InsertParameterListButton(string key, int index, params GenericStructure[] structures)
        {
            return this.InsertParameterListButton(key, index, null, null, structures);
        }

        /// <summary>
        /// Inserts ParameterListButl to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="index">The index to insert the child.</param>
        /// <param name="structures">Structures required for items within the ParameterList.</param>
        /// <returns>The ParameterListButton added to the InlineForm.</returns>
        [Obsolete("Will be removed. Please use InsertParameterListButton(string name, int index, params GenericStructure[] structures).")]
        public override InlineFormParameterListButton InsertParameterListButton(int index, params GenericStructure[] structures)
        {
            return this.InsertParameterListButton(null, index, null, null, structures);
        }

        /// <summary>
        /// Inserts ParameterListButton to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="index">The index to insert the child.</param>
        /// <param name="onChanged">Action called when the value of the Child was changed. </param>
        /// <param name="onParameterListClosing">Action that is called when the ParamterList was closed.</param>
        /// <param name="structures">Structures required for items within the ParameterList.</param>
        /// <returns>The ParameterListButton added to the InlineForm.</returns>
        [Obsolete("Will be removed. Please use InsertParameterListButton(string name,int index,Action<ChildBase, string, string> onChanged,Action onParameterListClosing,params enericStructure[] structures).")]
        public override InlineFormParameterListButton InsertParameterListButton(int index, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures)
        {
            return this.InsertParameterListButton(null, index, onChanged, onParameterListClosing, structures);
        }

        /// <summary>
        /// Inserts ParameterListButton to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the child within the InlineForm.</param>
        /// <param name="index">The index to insert the child.</param>
        /// <param name="onChanged">Action called when the value of the Child was changed.</param>
        /// <param name="onParameterListClosing">Action that is called when the ParamterList was closed.</param>
        /// <param name="structures">Structures required for items within the ParameterList.</param>
        /// <returns>The ParameterListButton added to the InlineForm.</returns>
        public override InlineFormParameterListButton InsertParameterListButton(string key, int index, Action<ChildBase, string, string> onChanged, Action onParameterListClosing, params GenericStructure[] structures)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var paramButton = new InlineFormParameterListButton(onParameterListClosing, onChanged, this.resources, this)
            {
                Key = key
            };

            this.Children.Insert(index, paramButton);

            if (structures.Length == 1)
            {
                paramButton.ParameterList.InitializeFrom(structures[0]);
            }
            else if (structures.Length != 0)
            {
                paramButton.ParameterList.InitializeFrom(structures);
            }

            return paramButton;
        }

        /// <summary>
        /// Refreshes the InlineForm.
        /// </summary>
        public override void RefreshInlineForm()
        {
            // Skip refresh if it is suspended.
            if (this.suspendRefreshCounter > 0)
            {
                // Callers wrap batches of changes in Suspend/Resume; ResumeRefreshInlineForm
                // performs a single refresh when the count falls back to zero.
                return;
            }

            // Skip update if the inlineform is not shown.
            if ((this.wrapperControl == null) || (this.wrapperControl.Content == null))
            {
                return;
            }

            // Get current field and convert it to a XML-form.
            var inlineFormControl = (InlineFormControl)this.wrapperControl.Content;

            // If cell is in edit mode and the inflight inputs are propagated, listbox items maybe disappear.
            inlineFormControl.UpdatePendingInputs();

            int currentFieldIndex = inlineFormControl.InlineForm.CurrentFieldIndex;

            // If for some reason the currentField is -1, the the default field will be focused.
            if (currentFieldIndex < 0)
            {
                // With no current field but at least one field, focus moves to the form's default
                // field; an empty form is left as it is.
                if (inlineFormControl.InlineForm.AllFields.Any())
                {
                    currentFieldIndex = inlineFormControl.InlineForm.DefaultFieldIndex;
                }
                else
                {
                    // Do not refresh the inlineform if it does not have any fields.
                    return;
                }
            }

            // Focus is carried across the rebuild by field id rather than by index, because the
            // children may have changed the field order.
            var defaultFieldId = inlineFormControl.InlineForm.AllFields.ElementAt(currentFieldIndex).FieldId;

            var inlineformFactory = this.GetService<IInlineFormFactory>();
            string xml = this.CreateXmlFromChildren(defaultFieldId);

            // Handlers are detached around the update so that value and index events raised while
            // the control rebuilds do not feed back into ChangeChild or the action.
            inlineFormControl.InlineForm.CurrentFieldIndexChanged -= this.OnCurrentFieldIndexChanged;
            inlineFormControl.InlineForm.FieldValueChanging -= this.OnFieldValueChanging;
            inlineFormControl.InlineForm.RequestParameterList -= this.OnParameterList;

            inlineformFactory.UpdateInlineFormWPFControl<InlineFormControl>(inlineFormControl, xml);

            inlineFormControl.InlineForm.CurrentFieldIndexChanged += this.OnCurrentFieldIndexChanged;
            inlineFormControl.InlineForm.FieldValueChanging += this.OnFieldValueChanging;
            inlineFormControl.InlineForm.RequestParameterList += this.OnParameterList;
        }

        /// <summary>
        /// Refreshes the visible ParameterList.
        /// </summary>
        public override void RefreshVisibleParameterList()
        {
            try
            {
                // The flag is set before the handle check and cleared in finally, so an early
                // return or an exception cannot leave close events suppressed.
                this.refreshingParameterList = true;
                string handle = this.ParameterListService.Handle;

                // A null or empty handle means no pop-up list is open; there is nothing to refresh.
                if (string.IsNullOrEmpty(handle))
                {
                    return;
                }

                InlineFormParameterList list = this.GetParameterList(handle);
                var xml = new StringBuilder();
                list.CreateXml(xml, this.ParameterListService.SelectedGroupId);
                string xmlString = xml.ToString();
                this.ParameterListService.Show(handle, xmlString);
            }
            finally
            {
                this.refreshingParameterList = false;
            }
        }

        /// <summary>
        /// Removes ILF-field from the InlineForm.
        /// </summary>
        /// <param name="field">Field to be removed.</param>
        public override void RemoveIlfField(ChildBase field)
        {
            var paramListButton = field as InlineFormParameterListButton;
            if (paramListButton != null)
            {
                // The closing callback and unsubscribing happen only if this button owns the open
                // list; Hide(false) below still runs for any button being removed.
                if (paramListButton.ParameterList.Key == this.ParameterListService.Handle)
                {
                    // Call closing if a closing action was specified.
                    if (paramListButton.OnClosing != null)
                    {
                        paramListButton.OnClosing();
                    }

                    // Unsubscribe if this was not done while closing the ParameterList.
                    if (!this.parameterListChanging)
                    {
                        this.ParameterListService.ParametersChanging -= this.OnParameterListChanging;
                        this.ParameterListService.ParameterListClosed -= this.OnParameterListClosed;
                    }
                }

                this.ParameterListService.Hide(false);
            }

            this.Children.Remove(field);
        }

        /// <summary>
        /// Resumes the RefreshInlineForm method.
        /// </summary>
        public override void ResumeRefreshInlineForm()
        {
            // Extra Resume calls never push the counter below zero, and each one that reaches zero
            // triggers a refresh.
            this.suspendRefreshCounter--;

            if (this.suspendRefreshCounter <= 0)
            {
                this.suspendRefreshCounter = 0;
                this.RefreshInlineForm();
            }
        }

        /// <summary>
        /// Suspends the RefreshInlineForm method.
        /// </summary>
        public override void SuspendRefreshInlineForm()
        {
            this.suspendRefreshCounter++;
        }

        /// <summary>
        /// Updates all pending inputs of the InlineForm.
        /// </summary>
        public override void UpdatePendingInputs()
        {
            if (this.wrapperControl == null)
            {
                return;
            }

            var inlineFormControl = (InlineFormControl)this.wrapperControl.Content;
            inlineFormControl.UpdatePendingInputs();
        }

        /// <summary>
        /// Forwards a change of the current field index to the assigned action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        public virtual void OnCurrentFieldIndexChanged(object sender, CurrentFieldIndexChangedEventArgs e)
        {
            if (this.OnCurrentFieldIndexChangedAction != null)
            {
                this.OnCurrentFieldIndexChangedAction(sender, e);
            }
        }

        /// <summary>
        /// Sets the currentfieldIndex to the given value.
        /// </summary>
        /// <param name="index">The currentfieldindex of the inlineform.</param>
        public override void SetCurrentFieldIndex(int index)
        {
            if ((this.wrapperControl != null) && (this.wrapperControl.Content != null))
            {
                var inlineFormControl = (InlineFormControl)this.wrapperControl.Content;
                if ((inlineFormControl != null) && (inlineFormControl.InlineForm != null))
                {
                    inlineFormControl.InlineForm.CurrentFieldIndex = index;
                }
            }
        }

        /// <summary>
        /// Gets the index of the currently focused field.
        /// </summary>
        /// <returns>The index of the currently focused field.</returns>
        public override int GetCurrentFieldIndex()
        {
            if ((this.wrapperControl != null) && (this.wrapperControl.Content != null))
            {
                var inlineFormControl = (InlineFormControl)this.wrapperControl.Content;
                if ((inlineFormControl != null) && (inlineFormControl.InlineForm != null))
                {
                    return inlineFormControl.InlineForm.CurrentFieldIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the index of the currently focused field/group.
        /// </summary>
        /// <returns>The index of the currently focused field/group.</returns>
        public override int GetFocusedFieldOrGroupIndex()
        {
            // Maps a flat field index to a root child position, counting every child of a group as
            // one field. Example: children [field, group of 3, field] with field index 3 returns 1
            // and index 4 returns 2.
            int fieldIdx = this.GetCurrentFieldIndex();
            int grpIdx = -1;
            int counter = 0;
            foreach (var child in this.Children)
            {
                grpIdx++;
                var group = child as InlineFormGroup;
                if (group != null)
                {
                    // Group -> go through children checking for field.
                    foreach (var _ in group.Children)
                    {
                        if (counter == fieldIdx)
                        {
                            return grpIdx;
                        }

                        counter++;
                    }
                }
                else
                {
                    // Normal field.
                    if (counter == fieldIdx)
                    {
                        return grpIdx;
                    }

                    counter++;
                }
            }

            // Also returned when there is no current field (-1) or the index lies past the last
            // counted field.
            return -1;
        }

        /// <summary>
        /// Gets or sets the action called when the current field index changed.
        /// </summary>
        /// <value>On current field index changed action.</value>
        public override Action<object, CurrentFieldIndexChangedEventArgs> OnCurrentFieldIndexChangedAction { get; set; }

        /// <summary>
        /// Adds a line break to the root of this InlineFormGenerator.
        /// </summary>
        /// <param name="key">Unique key to identify the child within the InlineForm.</param>
        public override void AddLineBreak(string key)
        {
            var lineBreak = new InlineFormLineBreak(key, this, this.resources);
            this.Children.Add(lineBreak);
        }

        /// <summary>
        /// Removes an additional line break out of the ILF.
        /// </summary>
        /// <param name="key">The key of the line break to remove.</param>
        public override void RemoveLineBreak(string key)
        {
            // Key match ignores case; if no child matches, Find returns null and Remove(null)
            // removes nothing.
            var childToRemove = this.Children.Find(x => x.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase));
            this.Children.Remove(childToRemove);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converts the InlineFormGenerator data to KFD-XML.
        /// </summary>
        /// <param name="xml">The XML output.</param>
        internal override void CreateXml(StringBuilder xml)
        {
            this.CreateXml(xml, string.Empty);
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <returns>The value of the parameter as a string.</returns>
        internal override string GetCurrentValue()
        {
            // The root generator holds no value of its own.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Notifies the TechHandler that the value of a child was changed.
        /// </summary>
        /// <param name="changedItem">The changed child.</param>
        internal override void NotifyChange(ChildBase changedItem)
        {
            // Children without a key are not recorded as changed values.
            if (!string.IsNullOrEmpty(changedItem.Key))
            {
                // AddOrChange keeps one entry per key, so repeated edits keep only the latest
                // value.
                this.changedValues.AddOrChange(changedItem.Key, changedItem.GetCurrentValue());
            }
        }

        /// <summary>
        /// Sets the focus to the child with the given key and its parent.
        /// </summary>
        /// <param name="key">The unique key of the child.</param>
        public override void SetFocus(string key)
        {
            int fieldCounter = 0;
            // fieldCounter is shared across the recursion so field indices keep counting through
            // nested groups in display order.
            this.SetFocus(key, ref fieldCounter, this.Children);
        }

        /// <summary>
        /// Sets the focus to the child with the given key and its parent.
        /// </summary>
        /// <param name="key">The unique key of the child.</param>
        /// <param name="fieldCounter">A field counter to calculate the index.</param>
        /// <param name="children">the child list.</param>
        private void SetFocus(string key, ref int fieldCounter, List<ChildBase> children)
        {
            foreach (var child in children)
            {
                // go deeper, if the child is a group
                var group = child as InlineFormGroup;
                if (group != null)
                {
                    // Nested results do not stop the outer loop; after a match inside a group the
                    // search continues, and a later child with the same key also sets the index.
                    this.SetFocus(key, ref fieldCounter, group.Children);
                }
                else
                {
                    if (child.Key == key)
                    {
                        this.SetCurrentFieldIndex(fieldCounter);
                        return;
                    }

                    // Everything else is a field since we do not increment the field counter if we found the property.
                    fieldCounter++;
                }
            }
        }

        /// <summary>
        /// Propagates changes of properties to the InlineForm.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnFieldValueChanging(object sender, FieldValueChangingEventArgs e)
        {
            this.ChangeChild(e.Field.Key, e.PreviousValue, e.NewValue);
        }

        /// <summary>
        /// Converts the InlineFormGenerator data to KFD-XML.
        /// </summary>
        /// <param name="xml">The XML output.</param>
        /// <param name="defaultFieldId">The default field focused by the InlineForm.</param>
        private void CreateXml(StringBuilder xml, string defaultFieldId)
        {
            // The title and module name are written without escaping, so quotes or angle brackets
            // in them would break the markup.
            xml.AppendFormat("<InlineForm Title=\"{0}\" KxrModule=\"{1}\" DefField=\"{2}\" FieldIds=\"Key\">", this.title, this.resources.DefaultModuleName, defaultFieldId);
            foreach (var child in this.Children)
            {
                child.CreateXml(xml);
            }

            xml.AppendLine(" </InlineForm>");
        }

        /// <summary>
        /// Creates the KFD-XML for the InlineForm.
        /// </summary>
        /// <param name="defaultFieldIndex">The default field index.</param>
        /// <returns>The KFD-XML for the InlineForm.</returns>
        private string CreateXmlFromChildren(string defaultFieldIndex)
        {
            var xml = new StringBuilder();
            this.CreateXml(xml, defaultFieldIndex);
            return xml.ToString();
        }

        /// <summary>
        /// Gets the key for a child index.
        /// </summary>
        /// <param name="fieldIndex">The index offset of the child.</param>
        /// <returns>The key of the child.</returns>
        private string GetKeyForChildIndex(string fieldIndex)
        {
            int indexInt;
            // Values of zero or less, values above the child count, and non-numeric strings all
            // fall through and are used as a key.
            if (int.TryParse(fieldIndex, NumberStyles.Integer, CultureInfo.InvariantCulture, out indexInt) && (indexInt > 0) && (indexInt <= this.Children.Count))
            {
                return this.Children[indexInt - 1].Key;
            }

            return fieldIndex;
        }

        /// <summary>
        /// Gets the currently visible ParameterList.
        /// </summary>
        /// <returns>The visible ParameterListButton.</returns>
        private InlineFormParameterListButton GetActiveParamList()
        {
            foreach (var child in this.IterateChildrenWithoutChildHolding())
            {
                var button = child as InlineFormParameterListButton;
                // Searches only leaf children, so a button nested inside a group is still found.
                if ((button != null) && (button.ParameterList.Key == this.ParameterListService.Handle))
                {
                    return button;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the InlineFormParameterList by handle.
        /// </summary>
        /// <param name="handle">The handle of the InlineFormParameterList.</param>
        /// <returns>The InlineFormParameterList.</returns>
        private InlineFormParameterList GetParameterList(string handle)
        {
            InlineFormParameterList parameterList = null;
            foreach (var child in this.IterateChildrenWithoutChildHolding())
            {
                var button = child as InlineFormParameterListButton;
                if ((button != null) && (button.ParameterList.Key == handle))
                {
                    parameterList = button.ParameterList;
                    break;
                }
            }

            if (parameterList == null)
            {
                // Receiving a handle that no button owns is treated as a programming error.
                throw new InvalidOperationException("ParameterList was not found: " + handle);
            }

            return parameterList;
        }

        /// <summary>
        /// Handles unloading the <see cref="InlineFormControl"/> of this inlineform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            var inlineformControl = sender as InlineFormControl;
            if (inlineformControl != null)
            {
                inlineformControl.InlineForm.CurrentFieldIndexChanged -= this.OnCurrentFieldIndexChanged;
                inlineformControl.InlineForm.FieldValueChanging -= this.OnFieldValueChanging;
                inlineformControl.InlineForm.RequestParameterList -= this.OnParameterList;
            }
        }

        /// <summary>
        /// Prepares the given parameter list and display it.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RequestParameterListEventArgs"/> instance containing the event data.</param>
        private void OnParameterList(object sender, RequestParameterListEventArgs e)
        {
            this.ShowParameterList(e.ParamListHandle);
            // Handlers are added each time a list is requested; the close paths remove them again,
            // and repeated requests without a close would subscribe twice.
            this.ParameterListService.ParametersChanging += this.OnParameterListChanging;
            this.ParameterListService.ParameterListClosed += this.OnParameterListClosed;
        }

        /// <summary>
        /// Handles the changing of a parameter of the ParameterList.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ParametersChangingEventArgs"/> instance containing the event data.</param>
        private void OnParameterListChanging(object sender, ParametersChangingEventArgs e)
        {
            InlineFormParameterList paramList = this.GetParameterList(e.Handle);

            // The string starts with '<N>' so ignore it.
            string[] changed = e.ChangedParameterString.Substring(3, e.ChangedParameterString.Length - 3).Split(':');
            if ((changed == null) || (changed.Length != 3))
            {
                throw new InvalidOperationException("The string holding the changed informations of the parameter list could not be parsed.");
            }

            this.currentGroupId = changed[0];
            string childKey = changed[1];
            string value = changed[2];

            try
            {
                // While the change is being applied, close events skip unsubscribing so the
                // handlers stay attached for this event.
                this.parameterListChanging = true;
                paramList.OnChangedCore(this.currentGroupId, childKey, value);
            }
            finally
            {
                this.parameterListChanging = false;
            }
        }

        /// <summary>
        /// Handles the closing of the ParameterList.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ParameterListClosedEventArgs"/> instance containing the event data.</param>
        private void OnParameterListClosed(object sender, ParameterListClosedEventArgs e)
        {
            // Close events raised while RefreshVisibleParameterList re-shows the same list must
            // not run OnClosing or drop the subscriptions.
            if (this.refreshingParameterList)
            {
                return;
            }

            // Get handle.
            InlineFormParameterListButton paramList = null;
            // No break after a match, so the last button with this key wins.
            foreach (var child in this.IterateChildrenWithoutChildHolding())
            {
                var button = child as InlineFormParameterListButton;
                if ((button != null) && (button.ParameterList.Key == e.Handle))
                {
                    paramList = button;
                }
            }

            if (paramList == null)
            {
                throw new InvalidOperationException("ParameterList was not found: " + e.Handle);
            }

            // Call closing if a closing action was specified.
            if (paramList.OnClosing != null)
            {
                paramList.OnClosing();
            }

            // Unsubscribe if this was not done while closing the ParameterList.
            if (!this.parameterListChanging)
            {
                this.ParameterListService.ParametersChanging -= this.OnParameterListChanging;
                this.ParameterListService.ParameterListClosed -= this.OnParameterListClosed;
            }
        }

        /// <summary>
        /// Converts the given parameter list and display it.
        /// </summary>
        /// <param name="handle">The handle.</param>
        private void ShowParameterList(string handle)
        {
            InlineFormParameterList paramList = this.GetParameterList(handle);
            try
            {
                // Keeps close events raised by Show from unsubscribing handlers, since
                // OnParameterList subscribes only after this returns.
                this.parameterListChanging = true;
                var xml = new StringBuilder();
                // Passing null as the group id creates XML without a selected group; a refresh
                // passes the service's SelectedGroupId instead.
                paramList.CreateXml(xml, null);
                string xmlString = xml.ToString();
                this.ParameterListService.Show(handle, xmlString);
            }
            finally
            {
                this.parameterListChanging = false;
            }
        }

        #endregion
    }
}
