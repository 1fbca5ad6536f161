/*
 * Provides a small toolstrip popup, shown over an online item in the text editor, for entering a
 * new value and then overwriting it once, forcing it, re-forcing it or cancelling a force.
 * Initialize picks boolean buttons, an enumeration combo box or a text box from the item's type.
 * It also shows the allowed command buttons, pre-fills the current value from the editor's
 * matching online view, and ties enablement to the force right. The caller then positions the
 * popup with ArrangeSizeAndPosition and focuses it with Activate. Every command runs its service
 * call synchronously and then closes the popup.
 */
using Syritia.Online;
using Syritia.Online.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syritia.Components;
using Syritia.Text.Internal.Text;

namespace Syritia.Internal.Text
{
    /// <summary>
    /// All collaborators arrive through Initialize rather than the constructor, so the
    /// designer-built controls exist before a mode is chosen.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class OverwriteForceControl2 : UserControl
    {
        private Syritia.Text.TextEditorControl editorControl;
        private StreamEditControl internalEditControl;
        private OnlineItem onlineItem;
        private IDataAccessService2 accessService;
        private IForceService forceService;
        private IAuthorizationService authorizationService;

        /// <summary>
        /// Set once by one of the Initialize*Mode methods; it then decides what Activate focuses,
        /// what gets pre-filled and where the new value is read from.
        /// </summary>
        private EditMode editMode;

        private IContainer components;
        private InternalToolStrip overwriteForceToolStrip;
        private ToolStripButton trueButton;
        private ToolStripButton falseButton;
        private ToolStripComboBox enumComboBox;
        private ToolStripTextBox textBox;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton overwriteButton;
        private ToolStripButton forceButton;
        private ToolStripButton cancelForceButton;
        private ToolStripButton reforceButton;

        /// <summary>
        /// These defaults are replaced by the item's own labels in boolean mode. They are also
        /// matched against the display value to preset which button is checked.
        /// </summary>
        private string trueLabel = "TRUE";
        private string falseLabel = "FALSE";

        public OverwriteForceControl2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run once, before ArrangeSizeAndPosition or Activate. The data type check for BOOL
        /// ignores case and wins over the enumeration check.
        /// </summary>
        internal void Initialize(Syritia.Text.TextEditorControl textEditorControl, Syncfusion.Windows.Forms.Edit.FileEditControl streamEditControl,
            OnlineItem onlineItem, IDataAccessService2 dataAccessService, IForceService dataForceService, IAuthorizationService authorizationService)
        {
            this.editorControl = textEditorControl;
            this.internalEditControl = streamEditControl;
            this.onlineItem = onlineItem;
            this.accessService = dataAccessService;
            this.forceService = dataForceService;
            this.authorizationService = authorizationService;

            if (onlineItem.DataType.Equals("BOOL", StringComparison.OrdinalIgnoreCase))
                InitializeBooleanMode();
            else if (onlineItem.IsEnumeration)
                InitializeEnumMode();
            else
                InitializeTextMode();

            InitializeCommandButtons();

            // TouchMode is read only here, so it must be set before Initialize. Adding
            // ImageScalingSize to itself doubles it, for example 16x16 becomes 32x32.
            if (this.TouchMode)
            {
                this.overwriteForceToolStrip.ImageScalingSize += this.overwriteForceToolStrip.ImageScalingSize;
                trueButton.Font = new Font(trueButton.Font.FontFamily, trueButton.Font.Size * 2);
                falseButton.Font = new Font(falseButton.Font.FontFamily, falseButton.Font.Size * 2);
                textBox.Font = new Font(textBox.Font.FontFamily, textBox.Font.Size * 2);
                textBox.AutoSize = false;
                textBox.Width *= 2;

                this.enumComboBox.Font = new Font(enumComboBox.Font.FontFamily, enumComboBox.Font.Size * 2);
                enumComboBox.AutoSize = false;
                enumComboBox.Width *= 2;
            }

            // Runs after the mode is chosen, because the mode decides which control receives the
            // current value.
            GetCurrentOnlineValue();

            if (this.authorizationService is not null)
            {
                // The handler is removed again in Dispose, and it is applied once right away so
                // the initial state matches the current rights.
                this.authorizationService.RightsChanged += this.authorizationService_RightsChanged;
                this.CheckRights();
            }

            // The toolstrip's own KeyDown also receives the keys raised by
            // InternalToolStrip.ProcessCmdKey.
            overwriteForceToolStrip.KeyDown += (s, e) => this.HandleKeyPressed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.authorizationService != null)
                {
                    this.authorizationService.RightsChanged -= this.authorizationService_RightsChanged;
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void authorizationService_RightsChanged(object? sender, EventArgs e)
        {
            // The rights event can still arrive after Close has disposed the popup, and it is
            // ignored then.
            if (this.IsDisposed) return;
            this.CheckRights();
        }

        private void CheckRights()
        {
            if (this.authorizationService is null) return;
            // The single Syritia.Force right gates both forcing and overwriting. Visibility set by the
            // mode and command setup is left unchanged.
            var enableControls = this.authorizationService.HasRight("Syritia.Force", null);
            this.trueButton.Enabled = enableControls;
            this.falseButton.Enabled = enableControls;
            this.textBox.Enabled = enableControls;
            this.enumComboBox.Enabled = enableControls;
            this.cancelForceButton.Enabled = enableControls;
            this.reforceButton.Enabled = enableControls;
            this.forceButton.Enabled = enableControls;
            this.overwriteButton.Enabled = enableControls;
        }

        private void InitializeBooleanMode()
        {
            this.editMode = EditMode.Boolean;
            this.trueButton.Visible = true;
            this.falseButton.Visible = true;

            // An empty or null label from the item keeps the default text.
            if (!string.IsNullOrEmpty(onlineItem.TrueLabel))
                trueLabel = onlineItem.TrueLabel;

            if (!string.IsNullOrEmpty(onlineItem.FalseLabel))
                falseLabel = onlineItem.FalseLabel;

            trueButton.Text = trueLabel;
            falseButton.Text = falseLabel;
        }

        private void InitializeEnumMode()
        {
            this.editMode = EditMode.Enum;
            enumComboBox.Visible = true;

            // Each entry is shown as the key, a space and the value.
            foreach (KeyValuePair<string, string> pair in onlineItem.EnumerationValues)
            {
                enumComboBox.Items.Add(pair.Key + " " + pair.Value);
            }

            enumComboBox.KeyDown += (s, e) => this.HandleKeyPressed(e);
        }

        private void InitializeTextMode()
        {
            this.editMode = EditMode.Text;
            textBox.Visible = true;
            textBox.KeyDown += (s, e) => this.HandleKeyPressed(e);
        }

        private void InitializeCommandButtons()
        {
            // A forced item shows only cancel-force and re-force. Otherwise force and overwrite
            // follow the item's permissions. Visibility is only ever switched on here.
            if (onlineItem.Forced)
            {
                cancelForceButton.Visible = true;
                reforceButton.Visible = true;
            }
            else
            {
                forceButton.Visible = onlineItem.IsForcingAllowed;
                overwriteButton.Visible = onlineItem.IsOverwritingAllowed;
            }
        }

        /// <summary>
        /// Removes the popup from the editor before disposing it. Once the references are dropped,
        /// the instance must not be used again.
        /// </summary>
        private void Close()
        {
            editorControl.RemoveOverwriteForceControl();
            editorControl = null!;
            onlineItem = null!;
            Dispose();
        }

        private void HandleKeyPressed(KeyEventArgs args)
        {
            var keyData = args.KeyData;
            // Any modifier makes the popup ignore the key, so combinations like Ctrl+Enter fall
            // through to normal handling.
            if (args.Shift | args.Control | args.Alt)
                return;

            if (keyData == Keys.Return || keyData == Keys.Enter)
            {
                // Enter acts only while a value control is selected, so Enter on a command button
                // is left to that button's own handling.
                if(this.textBox.Selected 
                    || this.enumComboBox.Selected
                    || this.trueButton.Selected
                    || this.falseButton.Selected)
                {
                    args.Handled = true;
                    PerformDefaultAction();
                }
            }
            else if (keyData == Keys.Space)
            {
                // Space toggles the boolean value through the same handlers as a mouse click.
                if (trueButton.Selected)
                {
                    trueButton_Click(trueButton, new EventArgs());
                    args.Handled = true;
                }
                else if (falseButton.Selected)
                {
                    falseButton_Click(falseButton, new EventArgs());
                    args.Handled = true;
                }
            }
            else if (keyData == Keys.Escape)
            {
                args.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Priority is re-force, then overwrite, then force; cancel-force is never the default. For
        /// an unforced item that allows both, Enter overwrites.
        /// </summary>
        private void PerformDefaultAction()
        {
            if (this.reforceButton.Visible)
                this.reforceButton.PerformClick();
            else if(this.overwriteButton.Visible)
                this.overwriteButton.PerformClick();
            else if (this.forceButton.Visible)
                this.forceButton.PerformClick();
        }

        /// <summary>
        /// Maps the display box's line and column through the parser to pixels, subtracts the
        /// scroll offsets and adds the editor's text offset. The popup then goes its toolstrip
        /// height plus 2 pixels above the text. It is clamped to the right edge. If the top would
        /// be negative, it moves just below the line; for example, a line at Y 10 with no scroll
        /// and a 25-pixel strip gives -17, so Y becomes 10 plus the line height.
        /// </summary>
        internal void ArrangeSizeAndPosition()
        {
            IParsePoint physicalParsePoint = internalEditControl.Parser.GetParsePoint(onlineItem.DisplayBox.Line, onlineItem.DisplayBox.StartColumn);
            Point virtualParsePoint = internalEditControl.Parser.PhysicalToVirtual(physicalParsePoint);
            RectangleF rect = internalEditControl.Parser.VirtualToGraphical(virtualParsePoint);

            int hScrollPos = internalEditControl.HScrollBar.Value;
            int vScrollPos = internalEditControl.VScrollBar.Value;

            this.Location = new Point((int)rect.Location.X - hScrollPos + editorControl.TextDrawOffset, (int)(rect.Location.Y - vScrollPos - overwriteForceToolStrip.Height - 2));
            if (this.Location.X > internalEditControl.Size.Width - this.Size.Width)
            {
                this.Location = new Point(internalEditControl.Size.Width - this.Size.Width, this.Location.Y);
            }
            if (this.Location.Y < 0)
            {
                this.Location = new Point(this.Location.X, (int)(rect.Location.Y - vScrollPos + rect.Height));
            }
        }

        internal void Activate()
        {
            switch (this.editMode)
            {
                case EditMode.Boolean:
                    this.overwriteForceToolStrip.Focus();
                    break;
                case EditMode.Text:
                    this.textBox.Focus();
                    break;
                case EditMode.Enum:
                    this.enumComboBox.Focus();
                    // Opening the drop-down right away lets the user pick a value with the
                    // keyboard.
                    this.enumComboBox.ComboBox.DroppedDown = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the online view whose view control is this edit control. With no such view, or no
        /// value for the item, the controls stay as designed.
        /// </summary>
        private void GetCurrentOnlineValue()
        {
            OnlineView? myUnderlyingViewControl = null;
            if(this.editorControl.OnlineViews is not null)
            {
                myUnderlyingViewControl = this.editorControl.OnlineViews.FirstOrDefault((temp) => temp.CurrentViewControl == this.internalEditControl);
            }
            if (myUnderlyingViewControl is null)
            {
                return;
            }
            OnlineItemValue value;
            if (myUnderlyingViewControl.CurrentOnlineValues.TryGetValue(onlineItem, out value))
            {
                switch (this.editMode)
                {
                    case EditMode.Text:
                        this.textBox.Text = value.RealValue.Trim();
                        this.textBox.SelectAll();
                        break;
                    case EditMode.Enum: 
                        this.enumComboBox.Text = value.RealValue;
                        this.enumComboBox.SelectAll();
                        break;
                    case EditMode.Boolean:
                        // Only a display value equal to the true label, ignoring case, checks
                        // true; any other text, including an unknown one, checks false.
                        if (value.DisplayValue.Equals(this.trueLabel, StringComparison.OrdinalIgnoreCase))
                        {
                            this.trueButton.Checked = true;
                            this.falseButton.Checked = false;
                        }
                        else
                        {
                            this.trueButton.Checked = false;
                            this.falseButton.Checked = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Boolean mode returns the checked button's label text rather than a literal, so it is
        /// FromString that maps it to a value. If neither button is checked, the false label is
        /// returned.
        /// </summary>
        private string GetNewOnlineValue()
        {
            var value = string.Empty;

            switch (this.editMode)
            {
                case EditMode.Boolean:
                    value = this.trueButton.Checked ? this.trueButton.Text : this.falseButton.Text;
                    break;
                case EditMode.Text:
                    value = this.textBox.Text;
                    break;
                case EditMode.Enum:
                    value = this.enumComboBox.Text;
                    break;
            }

            return value;
        }

        private void overwriteButton_Click(object sender, EventArgs e)
        {
            Overwrite(GetNewOnlineValue());
        }

        private void forceButton_Click(object sender, EventArgs e)
        {
            Force(GetNewOnlineValue());
        }

        /// <summary>
        /// Re-forcing sends the edited value through the same path as a first force.
        /// </summary>
        private void reforceButton_Click(object sender, EventArgs e)
        {
            Force(GetNewOnlineValue());
        }

        private void cancelForceButton_Click(object sender, EventArgs e)
        {
            Unforce();
        }

        private void trueButton_Click(object sender, EventArgs e)
        {
            this.trueButton.Checked = true;
            this.falseButton.Checked = false;
        }

        private void falseButton_Click(object sender, EventArgs e)
        {
            this.trueButton.Checked = false;
            this.falseButton.Checked = true;
        }

        private void trueFalseButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void trueFalseButton_DoubleClick(object sender, EventArgs e)
        {
            PerformDefaultAction();
        }
        /// <summary>
        /// Begin followed at once by End blocks the UI thread until the service answers. Conversion
        /// and communication errors are traced and the popup still closes; other exceptions escape
        /// and leave it open. Without a force service, nothing happens.
        /// </summary>
        private void Force(string text)
        {
            if (this.forceService is not null)
            {
                try
                {
                    object newValue = editorControl!.FromString(text, onlineItem);

                    IAsyncResult result = forceService.BeginForceVariable(this.onlineItem.ItemId, newValue, null, null);
                    forceService.EndForceVariable(result);
                }
                catch (NotSupportedException ex)
                {
                    Trace.TraceError(ex.Message);
                }
                catch (SyritiaCommunicationException ex)
                {
                    Trace.TraceError(ex.Message);
                }
                Close();
            }
        }

        /// <summary>
        /// Works the same way as Force but sends no value, so only communication errors are caught.
        /// </summary>
        private void Unforce()
        {
            if (this.forceService is not null)
            {
                try
                {
                    IAsyncResult result = forceService.BeginUnforceVariable(this.onlineItem.ItemId, null, null);
                    forceService.EndUnforceVariable(result);
                }
                catch (SyritiaCommunicationException ex)
                {
                    Trace.TraceError(ex.Message);
                }
                Close();
            }
        }

        /// <summary>
        /// Writes through the data access service as one-element id and value arrays. The error
        /// handling and closing match Force.
        /// </summary>
        private void Overwrite(string text)
        {
            if (this.accessService is not null)
            {
                try
                {
                    object newValue = editorControl!.FromString(text, onlineItem);

                    IAsyncResult result = accessService.BeginWriteVariables(new string[] { this.onlineItem.ItemId }, new object[] { newValue }, null, null);
                    accessService.EndWriteVariables(result);
                }
                catch (NotSupportedException ex)
                {
                    Trace.TraceError(ex.Message);
                }
                catch (SyritiaCommunicationException ex)
                {
                    Trace.TraceError(ex.Message);
                }
                Close();
            }
        }

        /// <summary>
        /// Doubles fonts, icon size and field widths when Initialize runs.
        /// </summary>
        public bool TouchMode { get; set; }

        /// <summary>
        /// All nine items sit on one strip, and Initialize decides which of them become visible.
        /// The resources supply their texts and images.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OverwriteForceControl2));
            this.overwriteForceToolStrip = new InternalToolStrip();
            this.trueButton = new ToolStripButton();
            this.falseButton = new ToolStripButton();
            this.enumComboBox = new ToolStripComboBox();
            this.textBox = new ToolStripTextBox();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.overwriteButton = new ToolStripButton();
            this.forceButton = new ToolStripButton();
            this.cancelForceButton = new ToolStripButton();
            this.reforceButton = new ToolStripButton();
            this.overwriteForceToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // overwriteForceToolStrip
            // 
            resources.ApplyResources(this.overwriteForceToolStrip, "overwriteForceToolStrip");
            this.overwriteForceToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.overwriteForceToolStrip.Items.AddRange(new ToolStripItem[] {
                this.trueButton,
                this.falseButton,
                this.enumComboBox,
                this.textBox,
                this.toolStripSeparator1,
                this.overwriteButton,
                this.forceButton,
                this.cancelForceButton,
                this.reforceButton});
            this.overwriteForceToolStrip.Name = "overwriteForceToolStrip";
            // 
            // trueButton
            // 
            this.trueButton.AutoToolTip = false;
            this.trueButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.trueButton.ForeColor = Color.Red;
            resources.ApplyResources(this.trueButton, "trueButton");
            this.trueButton.Name = "trueButton";
            this.trueButton.DoubleClickEnabled = true;
            this.trueButton.Click += new EventHandler(this.trueButton_Click);
            this.trueButton.DoubleClick += new EventHandler(this.trueFalseButton_DoubleClick);
            this.trueButton.CheckedChanged += new EventHandler(this.trueFalseButton_CheckedChanged);
            // 
            // falseButton
            // 
            this.falseButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.falseButton.ForeColor = Color.Blue;
            resources.ApplyResources(this.falseButton, "falseButton");
            this.falseButton.Name = "falseButton";
            this.falseButton.DoubleClickEnabled = true;
            this.falseButton.Click += new EventHandler(this.falseButton_Click);
            this.falseButton.DoubleClick += new EventHandler(this.trueFalseButton_DoubleClick);
            this.falseButton.CheckedChanged += new EventHandler(this.trueFalseButton_CheckedChanged);
            // 
            // enumComboBox
            // 
            this.enumComboBox.Name = "enumComboBox";
            resources.ApplyResources(this.enumComboBox, "enumComboBox");
            // 
            // textBox
            // 
            this.textBox.HideSelection = false;
            this.textBox.Name = "textBox";
            resources.ApplyResources(this.textBox, "textBox");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // overwriteButton
            // 
            this.overwriteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.overwriteButton, "overwriteButton");
            this.overwriteButton.Name = "overwriteButton";
            this.overwriteButton.Click += new EventHandler(this.overwriteButton_Click);
            // 
            // forceButton
            // 
            this.forceButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.forceButton, "forceButton");
            this.forceButton.Name = "forceButton";
            this.forceButton.Click += new EventHandler(this.forceButton_Click);
            // 
            // cancelForceButton
            // 
            this.cancelForceButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.cancelForceButton, "cancelForceButton");
            this.cancelForceButton.Name = "cancelForceButton";
            this.cancelForceButton.Click += new EventHandler(this.cancelForceButton_Click);
            // 
            // reforceButton
            // 
            this.reforceButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.reforceButton, "reforceButton");
            this.reforceButton.Name = "reforceButton";
            this.reforceButton.Click += new EventHandler(this.reforceButton_Click);
            // 
            // OverwriteForceControl2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.overwriteForceToolStrip);
            this.Cursor = Cursors.Arrow;
            this.Name = "OverwriteForceControl2";
            this.overwriteForceToolStrip.ResumeLayout(false);
            this.overwriteForceToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private enum EditMode
        {
            Boolean,
            Text,
            Enum,
        }

        // .NET BUG: after right clicking a tool strip button the return and escape keys handling of the tool strip stops working
        // (ProcessCmdKey isn't called anymore for return and escape). We handle the keys in ProcessCmdKey of a substitute
        // tool strip.
        private class InternalToolStrip : ToolStrip
        {
            /// <summary>
            /// Raises KeyDown for Escape, Enter and Space so HandleKeyPressed sees them. If a
            /// handler marks a key as handled, the base processing is skipped.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message m, Keys keyData)
            {
                bool cmdKeyHandled = false;
                if (keyData == Keys.Escape || keyData == Keys.Return || keyData == Keys.Enter || keyData == Keys.Space)
                {
                    var keyEventArgs = new KeyEventArgs(keyData);
                    this.OnKeyDown(keyEventArgs);
                    if (keyEventArgs.Handled)
                        cmdKeyHandled = true;
                    else
                        cmdKeyHandled = base.ProcessCmdKey(ref m, keyData);
                }
                else
                {
                    cmdKeyHandled = base.ProcessCmdKey(ref m, keyData);
                }
                return cmdKeyHandled;
            }
        }
    }
}
