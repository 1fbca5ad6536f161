using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syritia;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;

namespace BelneVel.VisualConfig.Mediator
{
    public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
    {
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionToolControl));
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerConnection = new System.Windows.Forms.SplitContainer();
            this.splitContainerTrees = new System.Windows.Forms.SplitContainer();
            this.tabControlAdapterSource = new System.Windows.Forms.TabControl();
            this.tabControlAdapterDestination = new System.Windows.Forms.TabControl();
            this.panelConnectionControl = new System.Windows.Forms.Panel();
            this.splitContainerConnectionControl = new System.Windows.Forms.SplitContainer();
            this.signalDetailedConnectionsControl = new Syritia.SignalConnection.Controls.SignalDetailedConnectionsControl();
            this.splitContainerSignals = new System.Windows.Forms.SplitContainer();
            this.signalViewControlLeft = new Syritia.SignalConnection.Controls.SignalViewControl();
            this.signalViewControlRight = new Syritia.SignalConnection.Controls.SignalViewControl();
            this.panelToolTop = new System.Windows.Forms.Panel();
            this.splitContainerToolBarTop = new System.Windows.Forms.SplitContainer();
            this.toolStripSource = new System.Windows.Forms.ToolStrip();
            this.filterInputSource = new System.Windows.Forms.ToolStripButton();
            this.filterOutputSource = new System.Windows.Forms.ToolStripButton();
            this.filterSignalSource = new System.Windows.Forms.ToolStripButton();
            this.searchSignalSource = new System.Windows.Forms.ToolStripButton();
            this.toolStripDisconnect = new System.Windows.Forms.ToolStrip();
            this.toolDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripDestination = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCollapseSignalView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseConnectionView = new System.Windows.Forms.ToolStripButton();
            this.searchSignalDestination = new System.Windows.Forms.ToolStripButton();
            this.filterSignalDestination = new System.Windows.Forms.ToolStripButton();
            this.filterOutputDestination = new System.Windows.Forms.ToolStripButton();
            this.filterInputDestination = new System.Windows.Forms.ToolStripButton();
            this.panelToolBottom = new System.Windows.Forms.Panel();
            this.splitContainerToolBarBottom = new System.Windows.Forms.SplitContainer();
            this.toolStripToolsLeft = new System.Windows.Forms.ToolStrip();
            this.createSignalSource = new System.Windows.Forms.ToolStripButton();
            this.editSignalSource = new System.Windows.Forms.ToolStripButton();
            this.deleteSignalSource = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelBitInformationSource = new System.Windows.Forms.ToolStripLabel();
            this.toolStripConnection = new System.Windows.Forms.ToolStrip();
            this.toolConnect = new System.Windows.Forms.ToolStripButton();
            this.searchText = new System.Windows.Forms.ToolStripButton();
            this.searchUp = new System.Windows.Forms.ToolStripButton();
            this.searchDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabelSearch = new System.Windows.Forms.ToolStripLabel();
            this.toolStripFilterSignals = new System.Windows.Forms.ToolStrip();
            this.filterConnected = new System.Windows.Forms.ToolStripButton();
            this.filterNonConnected = new System.Windows.Forms.ToolStripButton();
            this.toolStripToolsRight = new System.Windows.Forms.ToolStrip();
            this.deleteSignalDestination = new System.Windows.Forms.ToolStripButton();
            this.editSignalDestination = new System.Windows.Forms.ToolStripButton();
            this.createSignalDestination = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelBitInformationDestination = new System.Windows.Forms.ToolStripLabel();
            this.splitContainerConnection.Panel1.SuspendLayout();
            this.splitContainerConnection.Panel2.SuspendLayout();
            this.splitContainerConnection.SuspendLayout();
            this.splitContainerTrees.Panel1.SuspendLayout();
            this.splitContainerTrees.Panel2.SuspendLayout();
            this.splitContainerTrees.SuspendLayout();
            this.panelConnectionControl.SuspendLayout();
            this.splitContainerConnectionControl.Panel1.SuspendLayout();
            this.splitContainerConnectionControl.Panel2.SuspendLayout();
            this.splitContainerConnectionControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalDetailedConnectionsControl)).BeginInit();
            this.splitContainerSignals.Panel1.SuspendLayout();
            this.splitContainerSignals.Panel2.SuspendLayout();
            this.splitContainerSignals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalViewControlLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.signalViewControlRight)).BeginInit();
            this.panelToolTop.SuspendLayout();
            this.splitContainerToolBarTop.Panel1.SuspendLayout();
            this.splitContainerToolBarTop.Panel2.SuspendLayout();
            this.splitContainerToolBarTop.SuspendLayout();
            this.toolStripSource.SuspendLayout();
            this.toolStripDisconnect.SuspendLayout();
            this.toolStripDestination.SuspendLayout();
            this.panelToolBottom.SuspendLayout();
            this.splitContainerToolBarBottom.Panel1.SuspendLayout();
            this.splitContainerToolBarBottom.Panel2.SuspendLayout();
            this.splitContainerToolBarBottom.SuspendLayout();
            this.toolStripToolsLeft.SuspendLayout();
            this.toolStripConnection.SuspendLayout();
            this.toolStripFilterSignals.SuspendLayout();
            this.toolStripToolsRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerConnection
            // 
            resources.ApplyResources(this.splitContainerConnection, "splitContainerConnection");
            this.splitContainerConnection.Name = "splitContainerConnection";
            // 
            // splitContainerConnection.Panel1
            // 
            resources.ApplyResources(this.splitContainerConnection.Panel1, "splitContainerConnection.Panel1");
            this.splitContainerConnection.Panel1.Controls.Add(this.splitContainerTrees);
            // 
            // splitContainerConnection.Panel2
            // 
            resources.ApplyResources(this.splitContainerConnection.Panel2, "splitContainerConnection.Panel2");
            this.splitContainerConnection.Panel2.Controls.Add(this.panelConnectionControl);
            this.splitContainerConnection.Panel2.Controls.Add(this.panelToolTop);
            this.splitContainerConnection.Panel2.Controls.Add(this.panelToolBottom);
            // 
            // splitContainerTrees
            // 
            resources.ApplyResources(this.splitContainerTrees, "splitContainerTrees");
            this.splitContainerTrees.Name = "splitContainerTrees";
            // 
            // splitContainerTrees.Panel1
            // 
            resources.ApplyResources(this.splitContainerTrees.Panel1, "splitContainerTrees.Panel1");
            this.splitContainerTrees.Panel1.Controls.Add(this.tabControlAdapterSource);
            // 
            // splitContainerTrees.Panel2
            // 
            resources.ApplyResources(this.splitContainerTrees.Panel2, "splitContainerTrees.Panel2");
            this.splitContainerTrees.Panel2.Controls.Add(this.tabControlAdapterDestination);
            this.splitContainerTrees.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainerTrees_SplitterMoving);
            this.splitContainerTrees.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // tabControlAdapterSource
            // 
            resources.ApplyResources(this.tabControlAdapterSource, "tabControlAdapterSource");
            this.tabControlAdapterSource.Name = "tabControlAdapterSource";
            this.tabControlAdapterSource.SelectedIndex = 0;
            this.tabControlAdapterSource.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlAdapterSource_Selected);
            // 
            // tabControlAdapterDestination
            // 
            resources.ApplyResources(this.tabControlAdapterDestination, "tabControlAdapterDestination");
            this.tabControlAdapterDestination.Name = "tabControlAdapterDestination";
            this.tabControlAdapterDestination.SelectedIndex = 0;
            this.tabControlAdapterDestination.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlAdapterDestination_Selected);
            // 
            // panelConnectionControl
            // 
            this.panelConnectionControl.Controls.Add(this.splitContainerConnectionControl);
            resources.ApplyResources(this.panelConnectionControl, "panelConnectionControl");
            this.panelConnectionControl.Name = "panelConnectionControl";
            this.panelConnectionControl.TabStop = true;
            // 
            // splitContainerConnectionControl
            // 
            resources.ApplyResources(this.splitContainerConnectionControl, "splitContainerConnectionControl");
            this.splitContainerConnectionControl.Name = "splitContainerConnectionControl";
            // 
            // splitContainerConnectionControl.Panel1
            // 
            resources.ApplyResources(this.splitContainerConnectionControl.Panel1, "splitContainerConnectionControl.Panel1");
            this.splitContainerConnectionControl.Panel1.Controls.Add(this.signalDetailedConnectionsControl);
            // 
            // splitContainerConnectionControl.Panel2
            // 
            resources.ApplyResources(this.splitContainerConnectionControl.Panel2, "splitContainerConnectionControl.Panel2");
            this.splitContainerConnectionControl.Panel2.Controls.Add(this.splitContainerSignals);
            // 
            // signalDetailedConnectionsControl
            // 
            this.signalDetailedConnectionsControl.AllowDrop = true;
            this.signalDetailedConnectionsControl.AllowUserToAddRows = false;
            this.signalDetailedConnectionsControl.AllowUserToDeleteRows = false;
            this.signalDetailedConnectionsControl.AllowUserToResizeRows = false;
            this.signalDetailedConnectionsControl.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.signalDetailedConnectionsControl.CausesValidation = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalDetailedConnectionsControl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.signalDetailedConnectionsControl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalDetailedConnectionsControl.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.signalDetailedConnectionsControl, "signalDetailedConnectionsControl");
            this.signalDetailedConnectionsControl.GridColor = System.Drawing.SystemColors.ControlLight;
            this.signalDetailedConnectionsControl.Name = "signalDetailedConnectionsControl";
            this.signalDetailedConnectionsControl.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.signalDetailedConnectionsControl.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.signalDetailedConnectionsControl.RowHeadersVisible = false;
            this.signalDetailedConnectionsControl.RowTemplate.Height = 18;
            this.signalDetailedConnectionsControl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.signalDetailedConnectionsControl.SplitterDistance = -1;
            this.signalDetailedConnectionsControl.VirtualMode = true;
            // 
            // splitContainerSignals
            // 
            resources.ApplyResources(this.splitContainerSignals, "splitContainerSignals");
            this.splitContainerSignals.Name = "splitContainerSignals";
            // 
            // splitContainerSignals.Panel1
            // 
            resources.ApplyResources(this.splitContainerSignals.Panel1, "splitContainerSignals.Panel1");
            this.splitContainerSignals.Panel1.Controls.Add(this.signalViewControlLeft);
            // 
            // splitContainerSignals.Panel2
            // 
            resources.ApplyResources(this.splitContainerSignals.Panel2, "splitContainerSignals.Panel2");
            this.splitContainerSignals.Panel2.Controls.Add(this.signalViewControlRight);
            this.splitContainerSignals.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainerTrees_SplitterMoving);
            this.splitContainerSignals.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // signalViewControlLeft
            // 
            this.signalViewControlLeft.AllowDrop = true;
            this.signalViewControlLeft.AllowUserToAddRows = false;
            this.signalViewControlLeft.AllowUserToDeleteRows = false;
            this.signalViewControlLeft.AllowUserToResizeRows = false;
            this.signalViewControlLeft.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.signalViewControlLeft.CausesValidation = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalViewControlLeft.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.signalViewControlLeft.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalViewControlLeft.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.signalViewControlLeft, "signalViewControlLeft");
            this.signalViewControlLeft.GridColor = System.Drawing.SystemColors.ControlLight;
            this.signalViewControlLeft.Name = "signalViewControlLeft";
            this.signalViewControlLeft.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.signalViewControlLeft.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.signalViewControlLeft.RowHeadersVisible = false;
            this.signalViewControlLeft.RowTemplate.Height = 18;
            this.signalViewControlLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.signalViewControlLeft.VirtualMode = true;
            // 
            // signalViewControlRight
            // 
            this.signalViewControlRight.AllowDrop = true;
            this.signalViewControlRight.AllowUserToAddRows = false;
            this.signalViewControlRight.AllowUserToDeleteRows = false;
            this.signalViewControlRight.AllowUserToResizeRows = false;
            this.signalViewControlRight.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.signalViewControlRight.CausesValidation = false;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalViewControlRight.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.signalViewControlRight.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.signalViewControlRight.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.signalViewControlRight, "signalViewControlRight");
            this.signalViewControlRight.GridColor = System.Drawing.SystemColors.ControlLight;
            this.signalViewControlRight.Name = "signalViewControlRight";
            this.signalViewControlRight.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.signalViewControlRight.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.signalViewControlRight.RowHeadersVisible = false;
            this.signalViewControlRight.RowTemplate.Height = 18;
            this.signalViewControlRight.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.signalViewControlRight.VirtualMode = true;
            // 
            // panelToolTop
            // 
            this.panelToolTop.Controls.Add(this.splitContainerToolBarTop);
            resources.ApplyResources(this.panelToolTop, "panelToolTop");
            this.panelToolTop.Name = "panelToolTop";
            // 
            // splitContainerToolBarTop
            // 
            resources.ApplyResources(this.splitContainerToolBarTop, "splitContainerToolBarTop");
            this.splitContainerToolBarTop.Name = "splitContainerToolBarTop";
            // 
            // splitContainerToolBarTop.Panel1
            // 
            resources.ApplyResources(this.splitContainerToolBarTop.Panel1, "splitContainerToolBarTop.Panel1");
            this.splitContainerToolBarTop.Panel1.Controls.Add(this.toolStripSource);
            // 
            // splitContainerToolBarTop.Panel2
            // 
            resources.ApplyResources(this.splitContainerToolBarTop.Panel2, "splitContainerToolBarTop.Panel2");
            this.splitContainerToolBarTop.Panel2.Controls.Add(this.toolStripDisconnect);
            this.splitContainerToolBarTop.Panel2.Controls.Add(this.toolStripDestination);
            this.splitContainerToolBarTop.TabStop = false;
            // 
            // toolStripSource
            // 
            resources.ApplyResources(this.toolStripSource, "toolStripSource");
            this.toolStripSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterInputSource,
            this.filterOutputSource,
            this.filterSignalSource,
            this.searchSignalSource});
            this.toolStripSource.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripSource.Name = "toolStripSource";
            this.toolStripSource.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // filterInputSource
            // 
            this.filterInputSource.Checked = true;
            this.filterInputSource.CheckOnClick = true;
            this.filterInputSource.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterInputSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterInputSource, "filterInputSource");
            this.filterInputSource.Name = "filterInputSource";
            this.filterInputSource.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterInputSource.Click += new System.EventHandler(this.filterInputSource_Click);
            this.filterInputSource.AccessibleName = "filterInputSourceButton";
            // 
            // filterOutputSource
            // 
            this.filterOutputSource.Checked = true;
            this.filterOutputSource.CheckOnClick = true;
            this.filterOutputSource.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterOutputSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterOutputSource, "filterOutputSource");
            this.filterOutputSource.Name = "filterOutputSource";
            this.filterOutputSource.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterOutputSource.Click += new System.EventHandler(this.filterOutputSource_Click);
            this.filterOutputSource.AccessibleName = "filterOutputSourceButton";
            // 
            // filterSignalSource
            // 
            this.filterSignalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterSignalSource, "filterSignalSource");
            this.filterSignalSource.Name = "filterSignalSource";
            this.filterSignalSource.Click += new System.EventHandler(this.filterSignalSource_Click);
            this.filterSignalSource.AccessibleName = "filterSignalSourceButton";
            // 
            // searchSignalSource
            // 
            this.searchSignalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchSignalSource, "searchSignalSource");
            this.searchSignalSource.Name = "searchSignalSource";
            this.searchSignalSource.Click += new System.EventHandler(this.searchSignalSource_Click);
            this.searchSignalSource.AccessibleName = "searchSignalSourceButton";
            // 
            // toolStripDisconnect
            // 
            resources.ApplyResources(this.toolStripDisconnect, "toolStripDisconnect");
            this.toolStripDisconnect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolDisconnect});
            this.toolStripDisconnect.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripDisconnect.Name = "toolStripDisconnect";
            this.toolStripDisconnect.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolDisconnect
            // 
            this.toolDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolDisconnect, "toolDisconnect");
            this.toolDisconnect.Name = "toolDisconnect";
            this.toolDisconnect.Click += new System.EventHandler(this.toolDisconnect_Click);
            this.toolDisconnect.AccessibleName = "toolDisconnectButton";
            // 
            // toolStripDestination
            // 
            resources.ApplyResources(this.toolStripDestination, "toolStripDestination");
            this.toolStripDestination.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCollapseSignalView,
            this.toolStripButtonCollapseConnectionView,
            this.searchSignalDestination,
            this.filterSignalDestination,
            this.filterOutputDestination,
            this.filterInputDestination});
            this.toolStripDestination.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripDestination.Name = "toolStripDestination";
            this.toolStripDestination.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonCollapseSignalView
            // 
            this.toolStripButtonCollapseSignalView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCollapseSignalView, "toolStripButtonCollapseSignalView");
            this.toolStripButtonCollapseSignalView.Name = "toolStripButtonCollapseSignalView";
            this.toolStripButtonCollapseSignalView.Click += new System.EventHandler(this.toolStripButtonCollapseSignalView_Click);
            this.toolStripButtonCollapseSignalView.AccessibleName = "toolStripButtonCollapseSignalViewButton";
            // 
            // toolStripButtonCollapseConnectionView
            // 
            this.toolStripButtonCollapseConnectionView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCollapseConnectionView, "toolStripButtonCollapseConnectionView");
            this.toolStripButtonCollapseConnectionView.Name = "toolStripButtonCollapseConnectionView";
            this.toolStripButtonCollapseConnectionView.Click += new System.EventHandler(this.toolStripButtonCollapseConnectionView_Click);
            this.toolStripButtonCollapseConnectionView.AccessibleName = "toolStripButtonCollapseConnectionViewButton";
            // 
            // searchSignalDestination
            // 
            this.searchSignalDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchSignalDestination, "searchSignalDestination");
            this.searchSignalDestination.Name = "searchSignalDestination";
            this.searchSignalDestination.Click += new System.EventHandler(this.searchSignalDestination_Click);
            this.searchSignalDestination.AccessibleName = "searchSignalDestinationButton";
            // 
            // filterSignalDestination
            // 
            this.filterSignalDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterSignalDestination, "filterSignalDestination");
            this.filterSignalDestination.Name = "filterSignalDestination";
            this.filterSignalDestination.Click += new System.EventHandler(this.filterSignalDestination_Click);
            this.filterSignalDestination.AccessibleName = "filterSignalDestinationButton";
            // 
            // filterOutputDestination
            // 
            this.filterOutputDestination.Checked = true;
            this.filterOutputDestination.CheckOnClick = true;
            this.filterOutputDestination.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterOutputDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterOutputDestination, "filterOutputDestination");
            this.filterOutputDestination.Name = "filterOutputDestination";
            this.filterOutputDestination.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterOutputDestination.Click += new System.EventHandler(this.filterOutputDestination_Click);
            this.filterOutputDestination.AccessibleName = "filterOutputDestinationButton";
            // 
            // filterInputDestination
            // 
            this.filterInputDestination.Checked = true;
            this.filterInputDestination.CheckOnClick = true;
            this.filterInputDestination.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterInputDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterInputDestination, "filterInputDestination");
            this.filterInputDestination.Name = "filterInputDestination";
            this.filterInputDestination.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterInputDestination.Click += new System.EventHandler(this.filterInputDestination_Click);
            this.filterInputDestination.AccessibleName = "filterInputDestinationButton";
            // 
            // panelToolBottom
            // 
            this.panelToolBottom.Controls.Add(this.splitContainerToolBarBottom);
            resources.ApplyResources(this.panelToolBottom, "panelToolBottom");
            this.panelToolBottom.Name = "panelToolBottom";
            // 
            // splitContainerToolBarBottom
            // 
            resources.ApplyResources(this.splitContainerToolBarBottom, "splitContainerToolBarBottom");
            this.splitContainerToolBarBottom.Name = "splitContainerToolBarBottom";
            // 
            // splitContainerToolBarBottom.Panel1
            // 
            resources.ApplyResources(this.splitContainerToolBarBottom.Panel1, "splitContainerToolBarBottom.Panel1");
            this.splitContainerToolBarBottom.Panel1.Controls.Add(this.toolStripToolsLeft);
            this.splitContainerToolBarBottom.Panel1.Controls.Add(this.toolStripConnection);
            // 
            // splitContainerToolBarBottom.Panel2
            // 
            resources.ApplyResources(this.splitContainerToolBarBottom.Panel2, "splitContainerToolBarBottom.Panel2");
            this.splitContainerToolBarBottom.Panel2.Controls.Add(this.toolStripFilterSignals);
            this.splitContainerToolBarBottom.Panel2.Controls.Add(this.toolStripToolsRight);
            this.splitContainerToolBarBottom.TabStop = false;
            // 
            // toolStripToolsLeft
            // 
            resources.ApplyResources(this.toolStripToolsLeft, "toolStripToolsLeft");
            this.toolStripToolsLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createSignalSource,
            this.editSignalSource,
            this.deleteSignalSource,
            this.toolStripLabelBitInformationSource});
            this.toolStripToolsLeft.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripToolsLeft.Name = "toolStripToolsLeft";
            this.toolStripToolsLeft.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // createSignalSource
            // 
            this.createSignalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.createSignalSource, "createSignalSource");
            this.createSignalSource.Name = "createSignalSource";
            this.createSignalSource.Click += new System.EventHandler(this.createSignalSource_Click);
            this.createSignalSource.AccessibleName = "createSignalSourceButton";
            // 
            // editSignalSource
            // 
            this.editSignalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editSignalSource, "editSignalSource");
            this.editSignalSource.Name = "editSignalSource";
            this.editSignalSource.Click += new System.EventHandler(this.editSignalSource_Click);
            this.editSignalSource.AccessibleName = "editSignalSourceButton";
            // 
            // deleteSignalSource
            // 
            this.deleteSignalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.deleteSignalSource, "deleteSignalSource");
            this.deleteSignalSource.Name = "deleteSignalSource";
            this.deleteSignalSource.Click += new System.EventHandler(this.deleteSignalSource_Click);
            this.deleteSignalSource.AccessibleName = "deleteSignalSourceButton";
            // 
            // toolStripLabelBitInformationSource
            // 
            resources.ApplyResources(this.toolStripLabelBitInformationSource, "toolStripLabelBitInformationSource");
            this.toolStripLabelBitInformationSource.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.toolStripLabelBitInformationSource.Name = "toolStripLabelBitInformationSource";
            // 
            // toolStripConnection
            // 
            resources.ApplyResources(this.toolStripConnection, "toolStripConnection");
            this.toolStripConnection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolConnect,
            this.searchText,
            this.searchUp,
            this.searchDown,
            this.toolStripTextBoxSearch,
            this.toolStripLabelSearch});
            this.toolStripConnection.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripConnection.Name = "toolStripConnection";
            this.toolStripConnection.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripConnection.Leave += new System.EventHandler(this.toolStripSearch_Leave);
            // 
            // toolConnect
            // 
            this.toolConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolConnect, "toolConnect");
            this.toolConnect.Name = "toolConnect";
            this.toolConnect.AccessibleName = "toolConnectButton";
            this.toolConnect.Click += new System.EventHandler(this.toolConnect_Click);
            // 
            // searchText
            // 
            this.searchText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchText, "searchText");
            this.searchText.Name = "searchText";
            this.searchText.Click += new System.EventHandler(this.searchText_Click);
            this.searchText.AccessibleName = "searchTextButton";
            // 
            // searchUp
            // 
            this.searchUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchUp, "searchUp");
            this.searchUp.Name = "searchUp";
            this.searchUp.AccessibleName = "searchUpButton";
            this.searchUp.Click += new System.EventHandler(this.searchUp_Click);
            // 
            // searchDown
            // 
            this.searchDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchDown, "searchDown");
            this.searchDown.Name = "searchDown";
            this.searchDown.AccessibleName = "searchDownButton";
            this.searchDown.Click += new System.EventHandler(this.searchDown_Click);
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
            this.toolStripTextBoxSearch.Leave += new System.EventHandler(this.toolStripSearch_Leave);
            this.toolStripTextBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxSearch_KeyDown);
            this.toolStripTextBoxSearch.AccessibleName = "toolStripTextBoxSearchField";
            // 
            // toolStripLabelSearch
            // 
            this.toolStripLabelSearch.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.toolStripLabelSearch.Name = "toolStripLabelSearch";
            resources.ApplyResources(this.toolStripLabelSearch, "toolStripLabelSearch");
            // 
            // toolStripFilterSignals
            // 
            resources.ApplyResources(this.toolStripFilterSignals, "toolStripFilterSignals");
            this.toolStripFilterSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterConnected,
            this.filterNonConnected});
            this.toolStripFilterSignals.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripFilterSignals.Name = "toolStripFilterSignals";
            this.toolStripFilterSignals.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // filterConnected
            // 
            this.filterConnected.Checked = true;
            this.filterConnected.CheckOnClick = true;
            this.filterConnected.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterConnected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterConnected, "filterConnected");
            this.filterConnected.Name = "filterConnected";
            this.filterConnected.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterConnected.Click += new System.EventHandler(this.filterConnected_Click);
            this.filterConnected.AccessibleName = "filterConnectedButton";
            // 
            // filterNonConnected
            // 
            this.filterNonConnected.Checked = true;
            this.filterNonConnected.CheckOnClick = true;
            this.filterNonConnected.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterNonConnected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.filterNonConnected, "filterNonConnected");
            this.filterNonConnected.Name = "filterNonConnected";
            this.filterNonConnected.CheckStateChanged += new System.EventHandler(this.filterButtons_CheckStateChanged);
            this.filterNonConnected.Click += new System.EventHandler(this.filterNonConnected_Click);
            this.filterNonConnected.AccessibleName = "filterNonConnectedButton";
            // 
            // toolStripToolsRight
            // 
            resources.ApplyResources(this.toolStripToolsRight, "toolStripToolsRight");
            this.toolStripToolsRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSignalDestination,
            this.editSignalDestination,
            this.createSignalDestination,
            this.toolStripLabelBitInformationDestination});
            this.toolStripToolsRight.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripToolsRight.Name = "toolStripToolsRight";
            this.toolStripToolsRight.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // deleteSignalDestination
            // 
            this.deleteSignalDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.deleteSignalDestination, "deleteSignalDestination");
            this.deleteSignalDestination.Name = "deleteSignalDestination";
            this.deleteSignalDestination.Click += new System.EventHandler(this.deleteSignalDestination_Click);
            this.deleteSignalDestination.AccessibleName = "deleteSignalDestinationButton";
            // 
            // editSignalDestination
            // 
            this.editSignalDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editSignalDestination, "editSignalDestination");
            this.editSignalDestination.Name = "editSignalDestination";
            this.editSignalDestination.Click += new System.EventHandler(this.editSignalDestination_Click);
            this.editSignalDestination.AccessibleName = "editSignalDestinationButton";
            // 
            // createSignalDestination
            // 
            this.createSignalDestination.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.createSignalDestination, "createSignalDestination");
            this.createSignalDestination.Name = "createSignalDestination";
            this.createSignalDestination.Click += new System.EventHandler(this.createSignalDestination_Click);
            this.createSignalDestination.AccessibleName = "createSignalDestinationButton";
            // 
            // toolStripLabelBitInformationDestination
            // 
            resources.ApplyResources(this.toolStripLabelBitInformationDestination, "toolStripLabelBitInformationDestination");
            this.toolStripLabelBitInformationDestination.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.toolStripLabelBitInformationDestination.Name = "toolStripLabelBitInformationDestination";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerConnection);
            this.Name = "ConnectionToolControl";
            this.Resize += new System.EventHandler(this.ConnectionViewControl_Resize);
            this.splitContainerConnection.Panel1.ResumeLayout(false);
            this.splitContainerConnection.Panel2.ResumeLayout(false);
            this.splitContainerConnection.ResumeLayout(false);
            this.splitContainerTrees.Panel1.ResumeLayout(false);
            this.splitContainerTrees.Panel2.ResumeLayout(false);
            this.splitContainerTrees.ResumeLayout(false);
            this.panelConnectionControl.ResumeLayout(false);
            this.splitContainerConnectionControl.Panel1.ResumeLayout(false);
            this.splitContainerConnectionControl.Panel2.ResumeLayout(false);
            this.splitContainerConnectionControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalDetailedConnectionsControl)).EndInit();
            this.splitContainerSignals.Panel1.ResumeLayout(false);
            this.splitContainerSignals.Panel2.ResumeLayout(false);
            this.splitContainerSignals.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalViewControlLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.signalViewControlRight)).EndInit();
            this.panelToolTop.ResumeLayout(false);
            this.splitContainerToolBarTop.Panel1.ResumeLayout(false);
            this.splitContainerToolBarTop.Panel2.ResumeLayout(false);
            this.splitContainerToolBarTop.Panel2.PerformLayout();
            this.splitContainerToolBarTop.ResumeLayout(false);
            this.toolStripSource.ResumeLayout(false);
            this.toolStripSource.PerformLayout();
            this.toolStripDisconnect.ResumeLayout(false);
            this.toolStripDisconnect.PerformLayout();
            this.toolStripDestination.ResumeLayout(false);
            this.toolStripDestination.PerformLayout();
            this.panelToolBottom.ResumeLayout(false);
            this.splitContainerToolBarBottom.Panel1.ResumeLayout(false);
            this.splitContainerToolBarBottom.Panel1.PerformLayout();
            this.splitContainerToolBarBottom.Panel2.ResumeLayout(false);
            this.splitContainerToolBarBottom.Panel2.PerformLayout();
            this.splitContainerToolBarBottom.ResumeLayout(false);
            this.toolStripToolsLeft.ResumeLayout(false);
            this.toolStripToolsLeft.PerformLayout();
            this.toolStripConnection.ResumeLayout(false);
            this.toolStripConnection.PerformLayout();
            this.toolStripFilterSignals.ResumeLayout(false);
            this.toolStripFilterSignals.PerformLayout();
            this.toolStripToolsRight.ResumeLayout(false);
            this.toolStripToolsRight.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
