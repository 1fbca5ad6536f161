/*
 * Holds the dialogs and helpers of a signal connection editor. A filter dialog loads a
 * FilterOptions object into its controls and writes the edited values back into that same object
 * when its filter button is clicked. A Yes/No dialog lists source/destination signal pairs and
 * keeps its list, label and buttons placed relative to the bottom edge as it resizes. A print
 * controller and print document share a Canceled flag, so a printer error at job start also
 * cancels the page settings query. A trace helper emits paired Start/Stop events with elapsed
 * time, and a comparer orders connections by adapter name or by a column of their source or
 * destination signals.
 */
namespace BelneVel.VisualConfig.Mediator {
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Printing;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using Syritia.SignalConnection;
    using BelneVel.VisualConfig.Mediator.Filter;
    using Syritia.SignalConnection.Controls;
    using Syritia.SignalConnection.UIImpl;

    #region ConnectionTool

    public partial class ConnectionToolControl : System.Windows.Forms.UserControl, Syritia.SignalConnection.Controls.IConnectionControl, ISignalViewControlService {
        private delegate void ProviderContentsChangedDelegate(Syritia.SignalConnection.ISignalProvider provider);
        private delegate void ProviderSignalsChangedDelegate(object sender, System.EventArgs e);
    }
    #endregion

    #region FilterSignalsForm
    /// <summary>
    /// Dialog that edits a FilterOptions instance in place: FilterOption loads it into the
    /// controls, and btnFilter_Click copies the controls back only when the filter button is
    /// pressed. Cancel or Reset alone leave the object unchanged.
    /// </summary>
    public class FilterSignalsForm : System.Windows.Forms.Form {

        /// <summary>
        /// Must be assigned through FilterOption before the filter button is clicked, since
        /// btnFilter_Click writes into it without a null check.
        /// </summary>
        FilterOptions filterOption = null;
        /// <summary>
        /// Backs both range combos. The combos hold only DisplayName strings, so a selection is
        /// mapped back to a signal by searching this list for the first equal DisplayName.
        /// </summary>
        IList<ConnectableSignal> signals = new List<ConnectableSignal>();
        /// <summary>
        /// Pending range ends that SelectSignals tries to reselect. Null means the default: the
        /// first item for From and the last item for To.
        /// </summary>
        ConnectableSignal signalFrom = null;
        ConnectableSignal signalTo = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.ComboBox comboDataType;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.Button Reset;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.ComboBox comboBoxFrom;
        private System.Windows.Forms.ComboBox comboBoxTo;
        private System.Windows.Forms.Label labelTo;

        public FilterSignalsForm() {
            InitializeComponent();
            
            this.Init();
        }

        /// <summary>
        /// Puts the "all" resource string first and then the IecType values. The combo therefore
        /// mixes one string with enum items, and btnFilter_Click tests for the string before
        /// casting the selection to IecType.
        /// </summary>
        private void Init() {
            
            this.comboDataType.Items.Add(BelneVel.VisualConfig.Mediator.Properties.Resources.FilterAll);
            this.comboDataType.Items.Add(IecType.BOOL);
            this.comboDataType.Items.Add(IecType.BYTE);
            this.comboDataType.Items.Add(IecType.DATE);
            this.comboDataType.Items.Add(IecType.DATE_AND_TIME);
            this.comboDataType.Items.Add(IecType.DINT);
            this.comboDataType.Items.Add(IecType.DWORD);
            this.comboDataType.Items.Add(IecType.INT);
            this.comboDataType.Items.Add(IecType.LINT);
            this.comboDataType.Items.Add(IecType.LREAL);
            this.comboDataType.Items.Add(IecType.LWORD);
            this.comboDataType.Items.Add(IecType.REAL);
            this.comboDataType.Items.Add(IecType.SINT);
            this.comboDataType.Items.Add(IecType.STRING);
            this.comboDataType.Items.Add(IecType.TIME);
            this.comboDataType.Items.Add(IecType.TIME_OF_DAY);
            this.comboDataType.Items.Add(IecType.UDINT);
            this.comboDataType.Items.Add(IecType.UINT);
            this.comboDataType.Items.Add(IecType.ULINT);
            this.comboDataType.Items.Add(IecType.USINT);
            this.comboDataType.Items.Add(IecType.WORD);
            this.comboDataType.Items.Add(IecType.WSTRING);
        }

        public FilterOptions FilterOption
        {
            get { return filterOption; }
            set 
            {
                // Rejects null up front, because every following line reads from the new options.
                if (value == null) {
                    throw new ArgumentNullException("value");
                }

                filterOption = value;

                this.textName.Text = filterOption.Text;
                // When the data-type filter is inactive, the stored DataType is not shown; the
                // "all" entry is selected instead.
                if (filterOption.IsFilterDataTypeActive) 
                {
                    comboDataType.SelectedItem = filterOption.DataType;
                }
                else 
                {
                    comboDataType.SelectedItem = BelneVel.VisualConfig.Mediator.Properties.Resources.FilterAll;
                }
                signalFrom = filterOption.SignalFrom;
                signalTo = filterOption.SignalTo;

                // If the combos are still empty here, nothing is selected. The Signals setter
                // calls SelectSignals again after filling them, so FilterOption and Signals can be
                // set in either order.
                SelectSignals();
            }
        }

        /// <summary>
        /// Replaces the list and refills both combos with the same sorted names. An index therefore
        /// denotes the same signal in From and To, which the From &lt;= To check depends on.
        /// </summary>
        internal IList<ConnectableSignal> Signals 
        {
            get { return signals; }
            set 
            {  
                signals = value;
                // BeginUpdate suppresses redrawing while the items are cleared and refilled. The
                // matching EndUpdate calls come after SelectSignals, so the selection change is
                // drawn only once.
                this.comboBoxFrom.BeginUpdate();
                this.comboBoxTo.BeginUpdate();
                this.comboBoxFrom.Items.Clear();
                this.comboBoxTo.Items.Clear();

                List<string> sorted = new List<string>();

                foreach (ConnectableSignal signal in signals) {
                    sorted.Add(signal.DisplayName);
                }
                
                // The sort order fixes what "before" means for the range check. Signals with equal
                // display names appear as separate entries, but lookups resolve to the first
                // match.
                sorted.Sort(StringLogicalComparer.Compare);
                
                this.comboBoxFrom.Items.AddRange(sorted.ToArray());
                this.comboBoxTo.Items.AddRange(sorted.ToArray());
                
                SelectSignals();
                this.comboBoxFrom.EndUpdate();
                this.comboBoxTo.EndUpdate();
            }
        }

        /// <summary>
        /// Writes the dialog state back into filterOption. Because the designer gives buttonFilter
        /// DialogResult.OK, the dialog closes with OK after this handler runs.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e) {
            filterOption.Text = textName.Text;
            // The "all" string disables the data-type filter but leaves DataType at its previous
            // value. Any other selection is an IecType from Init, so the cast holds.
            if (comboDataType.SelectedItem.Equals(BelneVel.VisualConfig.Mediator.Properties.Resources.FilterAll)) 
            {
                filterOption.IsFilterDataTypeActive = false;
            }
            else 
            {
                filterOption.IsFilterDataTypeActive = true;
                filterOption.DataType = (IecType)comboDataType.SelectedItem;
            }
            // Cleared first, so that a range left at its defaults stores null on both ends rather
            // than the first and last signals.
            filterOption.SignalFrom = null;
            filterOption.SignalTo = null;

            // Index 0 means the range is open at the start and no SignalFrom is stored. For names
            // [A, B, C], choosing A keeps null, while choosing B stores the signal named B.
            if (comboBoxFrom.Items.Count > 0 && comboBoxFrom.SelectedIndex != 0) {
                foreach (ConnectableSignal signal in this.signals) {
                    if (signal.DisplayName == (string)comboBoxFrom.SelectedItem) {
                        filterOption.SignalFrom = signal;
                        break;
                    }
                }
            }
            
            // The last index means the range is open at the end. With [A, B, C], choosing C leaves
            // SignalTo null and choosing B stores B.
            if (comboBoxTo.Items.Count > 0 && comboBoxTo.SelectedIndex != (comboBoxTo.Items.Count - 1)) {
                foreach (ConnectableSignal signal in this.signals) {
                    if (signal.DisplayName == (string)comboBoxTo.SelectedItem) {
                        filterOption.SignalTo = signal;
                        break;
                    }
                }
            }
            
        }

        /// <summary>
        /// Resets only the controls and the pending range ends. filterOption changes only if the
        /// filter button is pressed afterwards.
        /// </summary>
        private void Reset_Click(object sender, EventArgs e) {
            textName.Text = string.Empty;
            comboDataType.SelectedItem = BelneVel.VisualConfig.Mediator.Properties.Resources.FilterAll;
            signalFrom = null;
            signalTo = null;
            SelectSignals();
        }

        /// <summary>
        /// First applies the defaults (From = first item, To = last item), then reselects the
        /// stored signals by display name where they are found. A name no longer in the list keeps
        /// the default. Finally it disables the filter button when From lies after To.
        /// </summary>
        private void SelectSignals() {
            if (comboBoxFrom.Items.Count > 0) {
                comboBoxFrom.SelectedIndex = 0;
                if (signalFrom != null) {
                    int selectItem = comboBoxFrom.Items.IndexOf(signalFrom.DisplayName);
                    if (selectItem >= 0) {
                        comboBoxFrom.SelectedIndex = selectItem;
                    }
                }
            }

            if (comboBoxTo.Items.Count > 0) {
                comboBoxTo.SelectedIndex = comboBoxTo.Items.Count - 1; // select last item
                if (signalTo != null) {
                    int selectItem = comboBoxTo.Items.IndexOf(signalTo.DisplayName);
                    if (selectItem >= 0) {
                        comboBoxTo.SelectedIndex = selectItem;
                    }
                }
            }
            // compare signal positions
            if (comboBoxFrom.Items.Count > 0 && comboBoxFrom.SelectedIndex > comboBoxTo.SelectedIndex) {
                this.buttonFilter.Enabled = false;
            } else {
                this.buttonFilter.Enabled = true;
            }
            
        }

        /// <summary>
        /// Wired to SelectedIndexChanged of both combos, so the From &lt;= To check is repeated on
        /// every user selection.
        /// </summary>
        private void comboBoxSignals_SelectedIndexChanged(object sender, EventArgs e) {
            // compare signal positions
            if (comboBoxFrom.Items.Count > 0 && comboBoxFrom.SelectedIndex > comboBoxTo.SelectedIndex) {
                this.buttonFilter.Enabled = false;
            } else {
                this.buttonFilter.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. buttonFilter and cancelButton close the dialog through their
        /// DialogResult values and are also bound to Enter and Escape through AcceptButton and
        /// CancelButton.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterSignalsForm));
            this.labelText = new System.Windows.Forms.Label();
            this.labelDataType = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.comboDataType = new System.Windows.Forms.ComboBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.Reset = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.labelFrom = new System.Windows.Forms.Label();
            this.comboBoxFrom = new System.Windows.Forms.ComboBox();
            this.comboBoxTo = new System.Windows.Forms.ComboBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.SuspendLayout();

            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";

            resources.ApplyResources(this.labelDataType, "labelDataType");
            this.labelDataType.Name = "labelDataType";

            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";

            this.comboDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDataType.FormattingEnabled = true;
            resources.ApplyResources(this.comboDataType, "comboDataType");
            this.comboDataType.Name = "comboDataType";

            this.buttonFilter.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonFilter, "buttonFilter");
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.btnFilter_Click);

            resources.ApplyResources(this.Reset, "Reset");
            this.Reset.Name = "Reset";
            this.Reset.UseVisualStyleBackColor = true;
            this.Reset.Click += new System.EventHandler(this.Reset_Click);

            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";

            this.comboBoxFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFrom.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFrom, "comboBoxFrom");
            this.comboBoxFrom.Name = "comboBoxFrom";
            this.comboBoxFrom.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignals_SelectedIndexChanged);

            this.comboBoxTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTo.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTo, "comboBoxTo");
            this.comboBoxTo.Name = "comboBoxTo";
            this.comboBoxTo.SelectedIndexChanged += new System.EventHandler(this.comboBoxSignals_SelectedIndexChanged);

            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.Name = "labelTo";

            this.AcceptButton = this.buttonFilter;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.Reset);
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.comboBoxTo);
            this.Controls.Add(this.comboBoxFrom);
            this.Controls.Add(this.comboDataType);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.labelDataType);
            this.Controls.Add(this.labelText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterSignalsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion

    #region GroupInformation
    /// <summary>
    /// Yes/No dialog listing signal pairs in four columns: source name, source type, destination
    /// name and destination type. The two name columns share the width left over after the fixed
    /// type columns.
    /// </summary>
    public class GroupInformationForm : System.Windows.Forms.Form {
        /// <summary>
        /// Same width that the constructor gives the two type columns; the Resize handler relies on
        /// this when it recomputes the name columns.
        /// </summary>
        const int DataTypeColumnWidth = 48;

        private IList<SignalPair> signalPairs = new List<SignalPair>();
        /// <summary>
        /// These three distances are measured once in the constructor from the designer layout. The
        /// Resize handler uses them to keep the same bottom offsets at any size.
        /// </summary>
        int labelBottomDistance;
        int buttonBottomDistance;
        int listViewBottomDistance;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.ListView listViewSignalPairs;
        private System.Windows.Forms.Label label1;

        public GroupInformationForm() {
            InitializeComponent();

            // The column order must match the SubItems order that the SignalPairs setter adds for
            // each row.
            ColumnHeader chName0 = new ColumnHeader();
            chName0.Text = BelneVel.VisualConfig.Mediator.Properties.Resources.Name;
            chName0.Width = 162;
            listViewSignalPairs.Columns.Add(chName0);
            
            ColumnHeader chDT0 = new ColumnHeader();
            chDT0.Text = BelneVel.VisualConfig.Mediator.Properties.Resources.Datatype;
            chDT0.Width = 48;
            listViewSignalPairs.Columns.Add(chDT0);

            ColumnHeader chName1 = new ColumnHeader();
            chName1.Text = BelneVel.VisualConfig.Mediator.Properties.Resources.Name;
            chName1.Width = 162;
            listViewSignalPairs.Columns.Add(chName1);

            ColumnHeader chDT1 = new ColumnHeader();
            chDT1.Text = BelneVel.VisualConfig.Mediator.Properties.Resources.Datatype;
            chDT1.Width = 48;
            listViewSignalPairs.Columns.Add(chDT1);

            // Four pixels are kept aside and the rest is split between the name columns. For
            // example, a width of 520 gives (520 - 48 - 48 - 4) / 2 = 210 for each name column. No
            // resize happens if the result is not positive.
            int resizeWidth = (listViewSignalPairs.Width - chDT0.Width - chDT1.Width - 4);
            resizeWidth = resizeWidth / 2;
            
            if (resizeWidth > 0) {
                listViewSignalPairs.Columns[0].Width = resizeWidth;
                listViewSignalPairs.Columns[2].Width = resizeWidth;
            }

            this.labelBottomDistance = this.ClientSize.Height - this.label1.Location.Y;
            this.buttonBottomDistance = this.ClientSize.Height - this.buttonYes.Location.Y;
            // This stores client height minus list height, not a Y offset. Resize then changes the
            // list's height by exactly the change in client height: client 300 with list 200
            // stores 100, and a client of 400 makes the list 300.
            this.listViewBottomDistance = this.ClientSize.Height - this.listViewSignalPairs.Height;

        }
     
        /// <summary>
        /// Replaces the rows with one row per pair, then runs the resize logic directly so the
        /// columns and layout match the current size.
        /// </summary>
        internal IList<SignalPair> SignalPairs
        {
            get { return signalPairs; }
            set 
            {  
                this.signalPairs = value;
                listViewSignalPairs.Items.Clear();


                foreach (SignalPair pair in this.signalPairs) {
                    ListViewItem item = new ListViewItem();
                    item.Text = pair.DisplayNameSource;
                    item.SubItems.Add(pair.DataTypeSource.ToString());
                    item.SubItems.Add(pair.DisplayNameDestination);
                    item.SubItems.Add(pair.DataTypeDestination.ToString());

                    this.listViewSignalPairs.Items.Add(item);
                }
                GroupInformationForm_Resize(this,EventArgs.Empty);
            }
        }

        private void GroupInformationForm_Resize(object sender, EventArgs e) {
            // Returns until the constructor has added the columns, and so also before the bottom
            // distances are measured.
            if (this.listViewSignalPairs.Columns.Count == 0) return;

            int resizeWidth = (listViewSignalPairs.Width - 2 * DataTypeColumnWidth - 4);
            resizeWidth = resizeWidth / 2;

            if (resizeWidth > 0) {
                listViewSignalPairs.Columns[0].Width = resizeWidth;
                listViewSignalPairs.Columns[2].Width = resizeWidth;
            }
            
            // Centres the two buttons with a 6-pixel gap. At a client width of 400, Yes ends at
            // 197 and No starts at 203; both keep their measured distance from the bottom.
            this.buttonYes.Location = new Point(ClientSize.Width / 2 - this.buttonYes.Width - 3, ClientSize.Height - this.buttonBottomDistance);
            this.buttonNo.Location = new Point(ClientSize.Width / 2 + 3, ClientSize.Height - this.buttonBottomDistance);
            // move label
            this.label1.Location = new Point(this.label1.Location.X, ClientSize.Height - this.labelBottomDistance);
            this.listViewSignalPairs.Height = ClientSize.Height - this.listViewBottomDistance;
        }

        
        /// <summary>
        /// buttonYes has no DialogResult from the designer, so the result is set here before
        /// closing. buttonNo closes on its own with Cancel.
        /// </summary>
        private void buttonYes_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupInformationForm));
            this.buttonNo = new System.Windows.Forms.Button();
            this.buttonYes = new System.Windows.Forms.Button();
            this.listViewSignalPairs = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);

            resources.ApplyResources(this.listViewSignalPairs, "listViewSignalPairs");
            this.listViewSignalPairs.GridLines = true;
            this.listViewSignalPairs.Name = "listViewSignalPairs";
            this.listViewSignalPairs.UseCompatibleStateImageBehavior = false;
            this.listViewSignalPairs.View = System.Windows.Forms.View.Details;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            this.AcceptButton = this.buttonYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonNo;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listViewSignalPairs);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupInformationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this.GroupInformationForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion

    #region  PrintTool
    
    /// <summary>
    /// Turns printer errors raised at job start into a message box and a canceled document instead
    /// of an exception to the caller. The document must be a SignalConnectionPrintDocument, or the
    /// cast in either handler throws InvalidCastException.
    /// </summary>
    public class SignalConnectionPrintController : System.Drawing.Printing.StandardPrintController {
        

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e) {
            try {
                // The two catch blocks handle the two exception types the same way; any other
                // exception passes through unchanged.
                base.OnStartPrint(document, e);
            } catch (InvalidPrinterException exception) {
                ((SignalConnectionPrintDocument)document).Canceled = true;

                MessageBox.Show(exception.Message,
                    BelneVel.VisualConfig.Mediator.Properties.Resources.CaptionPrinterError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            } catch (System.ComponentModel.Win32Exception exception) {
                // When printing to a PDF Server, if the SaveAs Dialog is closed because 
                // the user cancel it, a Win32Exception is thrown by the System.Drawing.Printing Namespace.

                ((SignalConnectionPrintDocument)document).Canceled = true;

                MessageBox.Show(exception.Message,
                    BelneVel.VisualConfig.Mediator.Properties.Resources.CaptionPrinterError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }
    }
    /// <summary>
    /// Document with a Canceled flag that the print controller sets after a start failure. The flag
    /// stays set until a caller clears it.
    /// </summary>
    public class SignalConnectionPrintDocument : System.Drawing.Printing.PrintDocument {
        bool canceled = false;

        public bool Canceled {
            get { return canceled; }
            set { 
                canceled = value;
            }
        }

        protected override void OnQueryPageSettings(System.Drawing.Printing.QueryPageSettingsEventArgs e) {
            if (e == null) throw new ArgumentNullException("e");
            // e.Cancel is set before the base call raises QueryPageSettings, so once Canceled is
            // set every page settings query is canceled. Handlers of the event still see the flag
            // and can change it.
            e.Cancel = Canceled;
            base.OnQueryPageSettings(e);
        }
    }
    #endregion

    #region IllegalStateException

    /// <summary>
    /// Serializable exception carrying the standard constructor set. The protected constructor lets
    /// the exception be deserialized.
    /// </summary>
    [Serializable()]
    public class IllegalStateException : System.Exception {

        #region Constructors and destructors

        public IllegalStateException() : base() {
        }

        public IllegalStateException(string message) : base(message) {
        }

        public IllegalStateException(string message, Exception innerException) : base(message, innerException) {
        }


        protected IllegalStateException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        #endregion
    }

    #endregion 

    #region MessageLogNotConfiguredException

    /// <summary>
    /// Same constructor set as IllegalStateException, including the serialization constructor.
    /// </summary>
    [Serializable()]
    public class MessageLogNotConfiguredException : System.Exception {

        #region Constructors and destructors

        public MessageLogNotConfiguredException() : base() {
        }

        public MessageLogNotConfiguredException(string message) : base(message) {

        }

        public MessageLogNotConfiguredException(string message, Exception innerException) : base(message, innerException) {

        }


        protected MessageLogNotConfiguredException(SerializationInfo info, StreamingContext context) : base(info, context) {

        }

        #endregion
    }

    #endregion 

    #region ListProvider
    /// <summary>
    /// Mutable pair of a signal provider and an orientation. The constructor and setters store
    /// values as given, including null.
    /// </summary>
    public class ListProvider {
        ISignalProvider browser;
        Syritia.SignalConnection.AdapterOrientation orientation;

        public ListProvider(ISignalProvider browser, Syritia.SignalConnection.AdapterOrientation orientation) {
            this.browser = browser;
            this.orientation = orientation;
        }
        
        public ISignalProvider Browser {
            get {
                return browser;
            }
            set {
                browser = value;
            }
        }

        public Syritia.SignalConnection.AdapterOrientation Orientation {
            get {
                return orientation;
            }
            set {
                orientation = value;
            }
        }
    }
    #endregion 

    #region PrintItem
    /// <summary>
    /// Groups connections under one source/destination provider and tree combination. CompareTo
    /// orders items by source provider, then destination provider, then source tree, then
    /// destination tree.
    /// </summary>
    internal class PrintItem : IComparable {
        string providerSource;
        string providerDestination;
        string sourceTree;
        string destinationTree;
        List<IConnection> connectedItemList;

        internal PrintItem(string providerSource, string providerDestination, string sourceTree, string destinationTree) {
            this.providerSource = providerSource;
            this.providerDestination = providerDestination;
            this.sourceTree = sourceTree;
            this.destinationTree = destinationTree;
            // Starts empty. ConnectedItemList returns this same list object, so callers add
            // connections through it.
            this.connectedItemList = new List<IConnection>(0);
        }

        internal List<IConnection> ConnectedItemList {
            get {
                return connectedItemList;
            }
        }

        internal string SourceProvider {
            get {
                return providerSource;
            }
        }

        internal string DestinationProvider {
            get {
                return providerDestination;
            }
        }

        internal string SourceTree {
            get {
                return sourceTree;
            }
        }

        internal string DestinationTree {
            get {
                return destinationTree;
            }
        }

        public int CompareTo(object obj) {
            PrintItem other = obj as PrintItem;
            if (other == null) {
                // Null and objects of any other type both end up here, because the as-cast yields
                // null for them.
                throw new ArgumentException("Parameter is not of type PrintItem", "obj");
            }

            int result = StringLogicalComparer.Compare(this.SourceProvider, other.SourceProvider);
            if (result == 0) {
                result = StringLogicalComparer.Compare(this.DestinationProvider, other.DestinationProvider);
            }
            if (result == 0) {
                result = StringLogicalComparer.Compare(this.sourceTree, other.sourceTree);
            }
            if (result == 0) {
                result = StringLogicalComparer.Compare(this.destinationTree, other.destinationTree);
            }

            // Math.Sign reduces the result to -1, 0 or 1, whatever magnitude StringLogicalComparer
            // returns.
            return Math.Sign(result);
        }
    }
    #endregion

    #region PrintRowElement
    /// <summary>
    /// Describes one printed row. The constructor used decides which fields carry data: the adapter
    /// form sets provider, node and side; the connection form sets the two signals; the kind-only
    /// form sets nothing else. Unset fields stay null or false.
    /// </summary>
    internal class PrintRowElement {
        string provider;
        string treeNode;
        bool source;
        ConnectableSignal sourceSignal;
        ConnectableSignal destinationSignal;
        RowElement rowElement;

        internal PrintRowElement(RowElement element) {
            this.rowElement = element;
        }

        internal PrintRowElement(string adapter, string node, bool isSource) {
            this.rowElement = RowElement.Adapter;
            this.provider = adapter;
            this.treeNode = node;
            this.source = isSource;
        }

        internal PrintRowElement(ConnectableSignal source, ConnectableSignal destination) {
            this.rowElement = RowElement.Connection;
            this.sourceSignal = source;
            this.destinationSignal = destination;
        }

        internal string Provider {
            get {
                return provider;
            }
        }

        internal ConnectableSignal SourceSignal {
            get {
                return sourceSignal;
            }
        }

        internal ConnectableSignal DestinationSignal {
            get {
                return destinationSignal;
            }
        }

        internal RowElement PrintElement {
            get {
                return rowElement;
            }
        }

        internal string TreeNode {
            get {
                return treeNode;
            }
        }

        internal bool IsSource {
            get {
                return source;
            }
        }

        internal enum RowElement {
            BlankLine,
            Adapter,
            Connection,
            Header
        }
    }
    #endregion
        
    #region Tracing

    /// <summary>
    /// Shared TraceSource plus a disposable scope that traces Start on creation and Stop on
    /// disposal.
    /// </summary>
    internal class Tracing {

        /// <summary>
        /// At SourceLevels.Error, only Critical and Error events pass. The Start/Stop events from
        /// TraceIndent are written only if configuration raises the level to include activity
        /// tracing.
        /// </summary>
        internal static TraceSource BelneVelVisualConfigMediatorImpl = new TraceSource("BelneVel.VisualConfig.Mediator", SourceLevels.Error);

        /// <summary>
        /// Privater Konstruktor, da es sich hierbei um eine statische Klasse handelt.
        /// </summary>
        private Tracing() {
        }

        /// <summary>
        /// Meant for a using block, so that Dispose emits the matching Stop event when the block
        /// ends.
        /// </summary>
        internal static TraceIndent Indent(TraceSource source) {
            return new TraceIndent(source);
        }

        internal static TraceIndent Indent(TraceSource source, string format,
                                           params object[] args) {
            return new TraceIndent(source, format, args);
        }

        
        #region TraceIndent
        /// <summary>
        /// Klasse um einen Trace-Block zu schaffen.
        /// </summary>
        internal class TraceIndent : IDisposable {
            TraceSource traceSoure;
            DateTime start;
            string message = "";

            internal TraceIndent(TraceSource source) {
                this.traceSoure = source;
                this.start = DateTime.Now;

                traceSoure.TraceEvent(TraceEventType.Start, 0);
            }

            internal TraceIndent(TraceSource source, string format, params object[] args) {
                this.traceSoure = source;
                this.start = DateTime.Now;
                // Formats with the invariant culture. A malformed format string throws
                // FormatException here, before any Start event is written.
                this.message = string.Format(CultureInfo.InvariantCulture, format,
                                        args);

                traceSoure.TraceEvent(TraceEventType.Start, 0, message);
            }

            public void Dispose() {
                if (!string.IsNullOrEmpty(message)) {
                    // Adds the elapsed time to the Stop event. For example, a block with message
                    // "load" that took 1.5 seconds logs "[00:00:01.5000000] for (load)". Without a
                    // message, no duration is logged.
                    traceSoure.TraceEvent(TraceEventType.Stop, 0, "\t[{0}] for ({1})", DateTime.Now - start, message);
                } else {
                    traceSoure.TraceEvent(TraceEventType.Stop, 0);
                }
            }
        }

        #endregion
    }
    #endregion

    #region SignalProviderComparer

    /// <summary>
    /// Orders connections either by the system name of their source provider or by a named column
    /// of their source or destination signal. The column value is read through the signal
    /// connection service.
    /// </summary>
    public class SignalProviderComparer : System.Collections.Generic.IComparer<IConnection> { 
        bool isAdapters                          = false;
        bool sortSource                          = false;
        
        string columnName                        = string.Empty;
        ListSortDirection sortOrder              = ListSortDirection.Ascending;
        ISignalConnectionService signalConnectionService = null;

        public SignalProviderComparer(ISignalConnectionService connectionService, string name, ListSortDirection order, bool sortAdapters, bool isSource) {
            columnName        = name;
            sortOrder         = order;
            this.sortSource   = isSource;
            isAdapters   = sortAdapters;
            this.signalConnectionService = connectionService;
        }

        /// <summary>
        /// Null connections throw. In adapter mode, only From.SignalProviderSystemName is compared,
        /// whatever the value of sortSource.
        /// </summary>
        public int Compare(IConnection x, IConnection y) { 
            if (x == null) {
                throw new ArgumentNullException("x");
            }

            if (y == null) {
                throw new ArgumentNullException("y");
            }

            int res = 0;

            if (isAdapters) {
                res = StringLogicalComparer.Compare(x.From.SignalProviderSystemName, y.From.SignalProviderSystemName);
            } else if (this.sortSource) {
                // Resolves the endpoint names to ConnectableSignal objects. If the service returns
                // null for either one, the private Compare throws ArgumentNullException.
                ConnectableSignal sigL = this.signalConnectionService.GetConnectableSignal(x.From.SignalSystemName, x.From.SignalProviderSystemName);
                ConnectableSignal sigR = this.signalConnectionService.GetConnectableSignal(y.From.SignalSystemName, y.From.SignalProviderSystemName);
                res = this.Compare(this.columnName, sigL, sigR);
            } else {
                ConnectableSignal sigL = this.signalConnectionService.GetConnectableSignal(x.To.SignalSystemName, x.To.SignalProviderSystemName);
                ConnectableSignal sigR = this.signalConnectionService.GetConnectableSignal(y.To.SignalSystemName, y.To.SignalProviderSystemName);

                res = this.Compare(this.columnName, sigL, sigR);
            }

            // Descending order reverses column comparisons only. Adapter sorting always stays
            // ascending.
            if (!isAdapters && sortOrder == ListSortDirection.Descending) {
                res = -res;
            }

            return res;
        }

        /// <summary>
        /// Handles the "Name", "Datatype" and "IOType" columns itself; any other column name goes
        /// to the signal's provider.
        /// </summary>
        private int Compare(string columnName, ConnectableSignal signal1, ConnectableSignal signal2) {
            if (columnName == null) {
                throw new ArgumentNullException("columnName");
            }

            if (signal1 == null) {
                throw new ArgumentNullException("signal1");
            }

            if (signal2 == null) {
                throw new ArgumentNullException("signal2");
            }


            // compare name (= default)
            if (columnName == "Name") {
                return StringLogicalComparer.Compare(signal1.DisplayName, signal2.DisplayName);                
            }

            // compare IEC datatype
            if (columnName == "Datatype") {
                // Compares the enum names ordinally, so the order is alphabetical by name, not by
                // numeric value. For example, BOOL sorts before BYTE, and BYTE before DINT.
                return string.Compare(signal1.DataType.ToString(), signal2.DataType.ToString(), StringComparison.Ordinal);
            }

            // compare IO Type (= inteface type) => develop the order between I/O/IO for values of type `Unspecified` to be the same as for types I/O/IO/Undefined
            // for this we simply convert `Unspecified` to `Undefined`
            if (columnName == "IOType") {

                // Unspecified is treated as None here, so the two compare as equal.
                IOType iot1 = signal1.IOType;
                if (iot1 == IOType.Unspecified) {
                    iot1 = IOType.None;
                }

                IOType iot2 = signal2.IOType;
                if (iot2 == IOType.Unspecified) {
                    iot2 = IOType.None;
                }

                if (iot1 == iot2) {
                    return 0;
                }

                // Resulting order: Input first, then Output, then all other values by enum
                // CompareTo. Output vs Input gives 1, Output vs None gives -1, and None vs Input
                // gives 1.
                if (iot1 == IOType.Input) {
                    return -1;
                }

                if (iot1 == IOType.Output) {
                    if (iot2 == IOType.Input) {
                        return 1;
                    } else {
                        return -1;
                    }
                }

                if (iot2 == IOType.Input || iot2 == IOType.Output) {
                    return 1;
                }

                return iot1.CompareTo(iot2);
            }

            // Ask the provider for a comparer of this column
            ISignalProvider provider = this.signalConnectionService.GetSignalProvider(signal1.SignalKind == SignalKind.Bus ? signal1.OriginalSignals[0].SignalProviderSystemName : signal1.OriginalSignal.SignalProviderSystemName);
            IIOSignal io1 = signal1.SignalKind == SignalKind.Bus ? signal1.OriginalSignals[0] : signal1.OriginalSignal;
            IIOSignal io2 = signal2.SignalKind == SignalKind.Bus ? signal2.OriginalSignals[0] : signal2.OriginalSignal;
            return provider.CompareCustomColumn(columnName, io1, io2);
        }
    }
    #endregion
}
