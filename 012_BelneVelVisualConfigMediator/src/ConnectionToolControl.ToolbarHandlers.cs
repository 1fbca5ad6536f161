/*
 * These handlers drive the connection tool's toolbars and context menu. They keep the filter
 * tooltips in step with each button's checked state, run named commands through the command
 * manager, adjust key handling for the search box, and show or hide the two halves of the split
 * container. They also expose the current selections and focus to callers. Both panel toggles end
 * in UpdateCollapseState, which recomputes all dependent visibility, images and tooltips from the
 * container's two collapse flags, so any other code that changes those flags should call it
 * afterward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Syritia.UIFramework;
using System.Globalization;

namespace BelneVel.VisualConfig.Mediator
{
    public partial class ConnectionToolControl : System.Windows.Forms.UserControl, IConnectionControl, ISignalViewControlService
    {
        /// <summary>
        /// Every filter tooltip is rebuilt whichever button raised the event. Each one picks its
        /// checked or unchecked resource string from its own button's current state, so a single
        /// handler can serve all six buttons.
        /// </summary>
        private void filterButtons_CheckStateChanged(object sender, EventArgs e)
        {
            filterConnected.ToolTipText = filterConnected.Checked ? commonResourceService.GetString("ConnectionTool.FilterConnected.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterConnectedUncheck.ToolTip@SignalConnectionCommandResources");
            filterNonConnected.ToolTipText = filterNonConnected.Checked ? commonResourceService.GetString("ConnectionTool.FilterNonConnected.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterNonConnectedUncheck.ToolTip@SignalConnectionCommandResources");
            filterInputSource.ToolTipText = filterInputSource.Checked ? commonResourceService.GetString("ConnectionTool.FilterInput.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterInputUncheck.ToolTip@SignalConnectionCommandResources");
            // The destination input button reuses the source input button's resource keys, and the
            // output pair below does the same, so source and destination share tooltip text.
            filterInputDestination.ToolTipText = filterInputDestination.Checked ? commonResourceService.GetString("ConnectionTool.FilterInput.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterInputUncheck.ToolTip@SignalConnectionCommandResources");
            filterOutputSource.ToolTipText = filterOutputSource.Checked ? commonResourceService.GetString("ConnectionTool.FilterOutput.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterOutputUncheck.ToolTip@SignalConnectionCommandResources");
            filterOutputDestination.ToolTipText = filterOutputDestination.Checked ? commonResourceService.GetString("ConnectionTool.FilterOutput.ToolTip@SignalConnectionCommandResources") : commonResourceService.GetString("ConnectionTool.FilterOutputUncheck.ToolTip@SignalConnectionCommandResources");
        }

        #region Commands for context menu

        private void editSignalSource_Click(object sender, EventArgs e)
        {
            // The command is looked up by name at click time; the service cast assumes an
            // ISyritiaCommandManager is registered, and a name with no registered command throws
            // rather than doing nothing.
            CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.EditSignalSource");
            // A missing command becomes an exception that names it. The message is formatted with
            // the invariant culture, so its wording does not vary with the user's locale.
            if (commandInfo == null)
            {
                throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.EditSignalSource"));
            }
            // The command receives the window context, this control, and an empty argument array.
            // Any selection it needs must be read back from this control, for example through the
            // Selected* properties below.
            commandInfo.Execute(GetWindowContext(), this, new object[] {});
        }

        /// <summary>
        /// Same lookup-then-execute pattern as editSignalSource_Click, with the same reliance on
        /// the command manager service and on the command name being registered.
        /// </summary>
        private void deleteSignalSource_Click(object sender, EventArgs e)
        {
            CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.DeleteSignalSource");
            if (commandInfo == null)
            {
                throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.DeleteSignalSource"));
            }
            commandInfo.Execute(GetWindowContext(), this, new object[] {});
        }

        /// <summary>
        /// Same pattern, for the destination edit command.
        /// </summary>
        private void editSignalDestination_Click(object sender, EventArgs e)
        {
            CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.EditSignalDestination");
            if (commandInfo == null)
            {
                throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.EditSignalDestination"));
            }
            commandInfo.Execute(GetWindowContext(), this, new object[] {});
        }

        /// <summary>
        /// Same pattern, for the destination delete command.
        /// </summary>
        private void deleteSignalDestination_Click(object sender, EventArgs e)
        {
            CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.DeleteSignalDestination");
            if (commandInfo == null)
            {
                throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.DeleteSignalDestination"));
            }
            commandInfo.Execute(GetWindowContext(), this, new object[] {});
        }

        #endregion Commands for context menu

        #region Search functions

        private void toolStripTextBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return starts a search, by calling SearchUpDown(false). Every other key goes to
            // the text box's normal handling.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                SearchUpDown(false);
            }
        }

        private void toolStripSearchControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The mask test passes only when both Control and Alt are held, so Ctrl or Alt alone
            // does not match. Marking such keys as input keys keeps them out of dialog-key
            // preprocessing. Windows reports AltGr as Ctrl+Alt on many keyboard layouts, so this
            // lets those characters reach the search box.
            if ((e.KeyData & (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)) == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt))
            {
                e.IsInputKey = true;
            }
        }

        private void toolStripSearch_Leave(object sender, EventArgs e)
        {
        }

        #endregion Search functions

        #region Expand/Collapse Views

        private void toolStripButtonCollapseConnectionView_Click(object sender, EventArgs e)
        {
            // SplitContainer does not allow both panels to be collapsed at once. Collapsing one
            // panel while the other is collapsed expands the other, which is why
            // UpdateCollapseState reads both flags instead of only the one toggled here.
            splitContainerConnectionControl.Panel1Collapsed = !splitContainerConnectionControl.Panel1Collapsed;
            UpdateCollapseState();
        }

        private void toolStripButtonCollapseSignalView_Click(object sender, EventArgs e)
        {
            // Mirrors the connection-view toggle for the second panel. UpdateCollapseState then
            // picks up any change the container made to the first panel.
            splitContainerConnectionControl.Panel2Collapsed = !splitContainerConnectionControl.Panel2Collapsed;
            UpdateCollapseState();
        }

        /// <summary>
        /// All visibility follows from the two flags. For example, with Panel2Collapsed true and
        /// Panel1Collapsed false, the detailed connections view stays visible while both signal
        /// views and the four signal toolstrips are hidden.
        /// </summary>
        private void UpdateCollapseState()
        {
            signalDetailedConnectionsControl.Visible = !splitContainerConnectionControl.Panel1Collapsed;
            signalViewControlLeft.Visible = !splitContainerConnectionControl.Panel2Collapsed;
            signalViewControlRight.Visible = !splitContainerConnectionControl.Panel2Collapsed;
            toolStripToolsLeft.Visible = !splitContainerConnectionControl.Panel2Collapsed;
            toolStripToolsRight.Visible = !splitContainerConnectionControl.Panel2Collapsed;
            toolStripConnection.Visible = !splitContainerConnectionControl.Panel2Collapsed;
            toolStripFilterSignals.Visible = !splitContainerConnectionControl.Panel2Collapsed;

            // Each button shows the expand image and tooltip while its panel is collapsed and the
            // collapse ones while it is open. These tooltips pass CurrentUICulture explicitly,
            // unlike the filter tooltips.
            if (splitContainerConnectionControl.Panel1Collapsed)
            {
                toolStripButtonCollapseConnectionView.Image = Properties.Resources.ToolbarExpand.ToBitmap();
                toolStripButtonCollapseConnectionView.ToolTipText = commonResourceService.GetString("ConnectionTool.ConnectionViewExpand.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
            }
            else
            {
                toolStripButtonCollapseConnectionView.Image = Properties.Resources.ToolbarCollapse.ToBitmap();
                toolStripButtonCollapseConnectionView.ToolTipText = commonResourceService.GetString("ConnectionTool.ConnectionViewCollapse.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
            }

            if (splitContainerConnectionControl.Panel2Collapsed)
            {
                toolStripButtonCollapseSignalView.Image = Properties.Resources.ToolbarExpand.ToBitmap();
                toolStripButtonCollapseSignalView.ToolTipText = commonResourceService.GetString("ConnectionTool.SignalViewExpand.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
            }
            else
            {
                toolStripButtonCollapseSignalView.Image = Properties.Resources.ToolbarCollapse.ToBitmap();
                toolStripButtonCollapseSignalView.ToolTipText = commonResourceService.GetString("ConnectionTool.SignalViewCollapse.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
            }
        }

        #endregion Expand/Collapse Views

        #region Properties IConnectionControl

        /// <summary>
        /// Passes through the left signal view's selection unchanged. No filtering or copying
        /// happens here.
        /// </summary>
        public IList<ConnectableSignal> SelectedSignalsLeft
        {
            get
            {
                return signalViewControlLeft.SelectedItems;
            }
        }

        public IList<ConnectableSignal> SelectedSignalsRight
        {
            get
            {
                return signalViewControlRight.SelectedItems;
            }
        }

        /// <summary>
        /// Selection in the detailed connections view, used alongside the left and right
        /// selections.
        /// </summary>
        public IList<ConnectedItem> SelectedConnectionsDetailedView
        {
            get
            {
                return signalDetailedConnectionsControl.SelectedItems;
            }
        }

        /// <summary>
        /// The checks run in a fixed order: left view, right view, then detailed view, and the
        /// first focused control wins. Control.Focused is true only when that control itself holds
        /// input focus. If focus sits in one of its child controls, or anywhere else, the result is
        /// None.
        /// </summary>
        public ConnectionControlEnum FocusedConnectionControl
        {
            get
            {
                if (signalViewControlLeft.Focused)
                {
                    return ConnectionControlEnum.SignalViewLeft;
                }
                if (signalViewControlRight.Focused)
                {
                    return ConnectionControlEnum.SignalViewRight;
                }
                if (signalDetailedConnectionsControl.Focused)
                {
                    return ConnectionControlEnum.SignalConnections;
                }
                return ConnectionControlEnum.None;
            }
        }

        #endregion Properties IConnectionControl
    }
}
