/*
 * Edits an option description in a WinForms control: three text boxes for the display name,
 * identifier and minimum version, and a grid of its requirements. Assigning Model fills the boxes,
 * binds the grid and then wires two-way sync: typing writes into the model and marks the editor
 * dirty, and model PropertyChanged writes back into the boxes. Grid adds and removes go through a
 * BindingSource subclass to the model. Collection changes come back as binding resets. Save and
 * every edit raise both IsDirtyChanged and IsModifiedChanged, because IsModified simply mirrors
 * IsDirty.
 */
namespace BelneVel.CatalogEditor.Gui.OldEditors
{
    using Syritia.UIFramework;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BelneVel.CatalogEditor.ViewModel;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.AFApplicationCore;

    public class OptionDescriptionEditor : UserControl, ICanSave, IEditorControl
    {
        /// <summary>
        /// Routes the grid's new-row and delete actions to the model instead of changing the bound
        /// list directly. The grid then sees the change only through the model's CollectionChanged
        /// event, which resets the bindings.
        /// </summary>
        private class OptionDescriptionBindingSource : BindingSource
        {
            private readonly OptionDescriptionEditor Parent;

            public OptionDescriptionBindingSource(OptionDescriptionEditor parent)
            {
                this.Parent = parent;
            }

            public override object AddNew()
            {
                return this.Parent.Model.CreateRequirement();
            }

            public override void Remove(object value)
            {
                // The cast throws InvalidCastException for any item that is not a
                // VMRequirementDescription.
                this.Parent.Model.RemoveRequirement((OptionDescriptionModel.VMRequirementDescription)value);
            }

            public override void RemoveAt(int index)
            {
                // An out-of-range index is ignored rather than throwing.
                if (index >= 0 && index < Count)
                {
                    Remove(this[index]);
                }
            }

        }

        private readonly BindingSource bindingSource;

        private OptionDescriptionModel model;

        private IContainer components;

        private TableLayoutPanel tableLayoutPanel1;

        private Label label1;

        private Label label2;

        private TextBox txtDisplayName;

        private TextBox txtIdentifier;

        private DataGridView dataGrid;

        private TextBox txtVersion;

        private Label label3;

        public event EventHandler IsDirtyChanged;

        public bool IsDirty
        {
            get;
            private set;
        }

        public OptionDescriptionModel Model
        {
            get
            {
                return model;
            }
            set
            {
                // Reassigning the same model is a no-op, so handlers are never subscribed twice.
                if (model == value)
                {
                    return;
                }

                // Handlers are detached before the boxes are refilled. Otherwise filling them from
                // the new model would fire the TextChanged handlers, write the values back into
                // the old model and mark the editor dirty.
                if (model != null)
                {
                    txtDisplayName.TextChanged -= TxtDisplayNameTextChanged;
                    txtIdentifier.TextChanged -= TxtIdentifierTextChanged;
                    txtVersion.TextChanged -= TxtVersionTextChanged;

                    model.PropertyChanged -= ValuePropertyChanged;
                    model.Requirements.CollectionChanged -= RequirementsCollectionChanged;
                }

                model = value;

                if (value != null)
                {
                    txtDisplayName.Text = value.DisplayName;
                    txtIdentifier.Text = value.Identifier;
                    // A null MinVersion shows as an empty box, which the version handler would
                    // read back as null.
                    txtVersion.Text = value.MinVersion == null ? string.Empty : value.MinVersion.ToString();
                    Enabled = true;

                    bindingSource.DataSource = value.Requirements;

                    // Subscribing only after the text has been set means loading a model never
                    // marks the editor dirty.
                    txtDisplayName.TextChanged += TxtDisplayNameTextChanged;
                    txtIdentifier.TextChanged += TxtIdentifierTextChanged;
                    txtVersion.TextChanged += TxtVersionTextChanged;

                    model.PropertyChanged += ValuePropertyChanged;
                    model.Requirements.CollectionChanged += RequirementsCollectionChanged;
                }
                else
                {
                    // The handlers are already detached here, so clearing the boxes does not touch
                    // any model.
                    txtDisplayName.Text = null;
                    txtIdentifier.Text = null;
                    txtVersion.Text = null;
                    Enabled = false;

                    bindingSource.DataSource = null;
                }    
            }
        }

        public OptionDescriptionEditor()
        {
            InitializeComponent();

            bindingSource = new OptionDescriptionBindingSource(this);

            // The grid is bound once and stays bound; switching models only changes
            // bindingSource.DataSource.
            dataGrid.DataSource = bindingSource;

            dataGrid.DataError += OnDataGridError;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            dataGrid.DataError -= OnDataGridError;
            // Detaches every handler from the current model so it no longer calls into this
            // control.
            Model = null;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Only clears the dirty flag and notifies listeners; nothing is written anywhere from
        /// here.
        /// </summary>
        public void Save()
        {
            IsDirty = false;
            RaiseIsDirtyChanged();
        }
    
        private void MakeDirty()
        {
            IsDirty = true;
            RaiseIsDirtyChanged();
        }

        protected virtual void RaiseIsDirtyChanged()
        {
            // The event is raised through TheApplication.Synchronize rather than directly on the
            // calling thread.
            TheApplication.Synchronize(RaiseIsDirtyChangedInternal);
        }

        private void RaiseIsDirtyChangedInternal()
        {
            // Copying the delegate to a local keeps a handler removed between the null check and
            // the call from causing a NullReferenceException.
            EventHandler isDirtyChanged = IsDirtyChanged;
            if (isDirtyChanged != null)
            {
                isDirtyChanged(this, EventArgs.Empty);
            }

            EventHandler modified = IsModifiedChanged;
            if (modified != null)
            {
                modified(this, EventArgs.Empty);
            }
        }

        private void RequirementsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Passing false tells the grid that only the items changed, not the schema, so it
            // re-reads the rows without rebuilding its columns.
            this.bindingSource.ResetBindings(false);
        }

        private void TxtDisplayNameTextChanged(object sender, EventArgs e)
        {
            if (Model != null)
            {
                Model.DisplayName = this.txtDisplayName.Text;
                MakeDirty();
            }
        }

        private void TxtIdentifierTextChanged(object sender, EventArgs e)
        {
            if (Model != null)
            {
                Model.Identifier = this.txtIdentifier.Text;
                MakeDirty();
            }
        }
        
        [System.Diagnostics.DebuggerStepThrough]
        private void TxtVersionTextChanged(object sender, EventArgs e)
        {
            // Text that does not form a valid Version becomes null. For example, "1.2.3" parses to
            // 1.2.3; "1" and "" throw ArgumentException; "1.2.x" throws FormatException; a
            // component above Int32.MaxValue throws OverflowException.
            Version newVersion;
            try
            {
                newVersion = new Version(this.txtVersion.Text);
            }
            catch (ArgumentException)
            {
                newVersion = null;
            }
            catch (FormatException)
            {
                newVersion = null;
            }
            catch (OverflowException)
            {
                newVersion = null;
            }

            if (Model != null)
            {
                // The model's notification is muted while setting MinVersion. Otherwise a
                // notification could write the parsed value back into the box mid-typing. For
                // example, a half-typed "1." parses to null and would wipe the box.
                Model.PropertyChanged -= ValuePropertyChanged;
                try
                {
                    Model.MinVersion = newVersion;
                }
                finally
                {
                    Model.PropertyChanged += ValuePropertyChanged;
                }

                MakeDirty();
            }
        }

        private void OnDataGridError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError stops the grid from showing its default error dialog when a cell
            // value fails to convert or commit.
            e.Cancel = true;
        }

        private void ValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names not listed here are ignored, so other model changes never touch the
            // boxes.
            switch (e.PropertyName)
            {
                case "MinVersion":
                    this.txtVersion.Text = this.Model.MinVersion == null ? null : this.Model.MinVersion.ToString();
                    break;

                case "DisplayName":
                    this.txtDisplayName.Text = this.Model.DisplayName;
                    break;

                case "Identifier":
                    this.txtIdentifier.Text = this.Model.Identifier;
                    break;
            }
        }

        public void NotifyContentPersistent()
        {
        }

        public bool IsModified
        {
            get
            {
                return IsDirty;
            }
        }

        public event EventHandler IsModifiedChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, captions and sizes come from the resource file, keyed by each control's name.
        /// The table holds label/box pairs in column 0 and column 1 for rows 0 to 2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionDescriptionEditor));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtDisplayName = new TextBox();
            this.txtIdentifier = new TextBox();
            this.label3 = new Label();
            this.txtVersion = new TextBox();
            this.dataGrid = new DataGridView();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.dataGrid).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtDisplayName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtIdentifier, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtVersion, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtDisplayName
            // 
            resources.ApplyResources(this.txtDisplayName, "txtDisplayName");
            this.txtDisplayName.Name = "txtDisplayName";
            // 
            // txtIdentifier
            // 
            resources.ApplyResources(this.txtIdentifier, "txtIdentifier");
            this.txtIdentifier.Name = "txtIdentifier";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtVersion
            // 
            resources.ApplyResources(this.txtVersion, "txtVersion");
            this.txtVersion.Name = "txtVersion";
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Name = "dataGrid";
            // 
            // OptionDescriptionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OptionDescriptionEditor";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this.dataGrid).EndInit();
            this.ResumeLayout(false);
        }
    }
}
