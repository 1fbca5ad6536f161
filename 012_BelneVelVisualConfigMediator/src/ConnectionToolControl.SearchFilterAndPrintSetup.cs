/*
 * Implements the search, filter, toolbar and print-preparation parts of the signal connection
 * control. Text search cycles through the connections grid and the left and right signal lists,
 * and remembers in lastFocusControl where the last hit was. Filtering rebuilds each side's item
 * list from its selected tree item and hides signals by data type, text, name range, I/O direction
 * and connection state. Toolbar clicks do not act directly: each is routed by command name through
 * the host command manager. Printing starts with PrintItems, which builds a flat list of row
 * elements grouped by provider and tree path, and Print then draws the header, footer and rows for
 * each page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.SignalConnection;
using BelneVel.VisualConfig.Mediator.Filter;
using System.Text;
using Syritia.SignalConnection.Controls;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;

namespace BelneVel.VisualConfig.Mediator
{
	/// <summary>
	/// Control for connecting signals.
	/// </summary>
	public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
	{
		#region
		/// <summary>
		/// Get search controls state.
		/// </summary>
		/// <param name="searchUp">True for up, starting with source list, false for down, starting with target list.</param>
		public void SearchUpDown(bool searchUp)
		{
			// An empty search box ends the search at once and leaves lastFocusControl unchanged.
			if (string.IsNullOrEmpty(toolStripTextBoxSearch.Text))
			{
				return;
			}

			// set last focus the first control if none has been set yet
			if (lastFocusControl == null)
			{
                lastFocusControl = signalDetailedConnectionsControl;
			}
			// startControl marks where the round began, so the loop can stop after one full cycle.
			// fromStart is true only for the very first search and false for every later one,
			// including the second search of the start control when the round closes.
			Control startControl = lastFocusControl;
			bool fromStart = true;

            // The three controls form a ring. Searching up visits grid, right list, left list,
            // then grid again; searching down visits grid, left list, right list. On a hit the
            // method returns and leaves lastFocusControl on that control, so the next search
            // continues there. Example: starting at the left list, searching down with no hit
            // anywhere searches left (fromStart true), right, grid, then left again (false), and
            // breaks with lastFocusControl back on the left list.
            while (true)
			{
				if (lastFocusControl == signalDetailedConnectionsControl)
				{
					// A hidden control is not searched but still counts as a step of the ring.
					if (signalDetailedConnectionsControl.Visible)
					{
						if ((searchUp && signalDetailedConnectionsControl.FindPreviousText(toolStripTextBoxSearch.Text, fromStart)) ||
						   (!searchUp && signalDetailedConnectionsControl.FindNextText(toolStripTextBoxSearch.Text, fromStart)))
						{
							return;
						}
					}
					// This test runs after the search, so the start control is searched a second
					// time at the end of the round before the loop stops.
					if ((lastFocusControl == startControl) && !fromStart)
					{
						break;
					}
                    if (searchUp)
					{
						lastFocusControl = signalViewControlRight;
					}
					else
					{
						lastFocusControl = signalViewControlLeft;
					}
					fromStart = false;
				}
				else if (lastFocusControl == signalViewControlLeft)
				{
					if (signalViewControlLeft.Visible)
					{
						if ((searchUp && signalViewControlLeft.FindPreviousText(toolStripTextBoxSearch.Text, fromStart)) ||
						   (!searchUp && signalViewControlLeft.FindNextText(toolStripTextBoxSearch.Text, fromStart)))
						{
							return;
						}
					}
					if ((lastFocusControl == startControl) && !fromStart)
					{
						break;
					}
					if (searchUp)
					{
						lastFocusControl = signalDetailedConnectionsControl;
					}
					else
					{
						lastFocusControl = signalViewControlRight;
					}
					fromStart = false;
				}
				else if (lastFocusControl == signalViewControlRight)
				{
					if (signalViewControlRight.Visible)
					{
						if ((searchUp && signalViewControlRight.FindPreviousText(toolStripTextBoxSearch.Text, fromStart)) ||
						   (!searchUp && signalViewControlRight.FindNextText(toolStripTextBoxSearch.Text, fromStart)))
						{
							return;
						}
					}
					if ((lastFocusControl == startControl) && !fromStart)
					{
						break;
					}
					if (searchUp)
					{
						lastFocusControl = signalViewControlLeft;
					}
					else
					{
						lastFocusControl = signalDetailedConnectionsControl;
					}
					fromStart = false;
				}
			}
		}

		/// <summary>
		/// Update the state of controls in the search area.
		/// </summary>
		private void UpdateSearchControlsState()
		{
			// With text search turned on, the search box and the up/down buttons take the place of
			// the source bit information label, and the search button switches to its end icon and
			// tooltip.
			if (toolSearchTextEnabled)
			{
				toolStripLabelSearch.Visible = true;
				toolStripTextBoxSearch.Visible = true;
				searchUp.Visible = true;
				searchDown.Visible = true;
				searchText.Image = global::BelneVel.VisualConfig.Mediator.Properties.Resources.ToolbarSearchSignalEnd.ToBitmap();
				searchText.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchTextEnd.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
				toolStripLabelBitInformationSource.Visible = false;
			}
			else
			{
				toolStripLabelSearch.Visible = false;
				toolStripTextBoxSearch.Visible = false;
				searchUp.Visible = false;
				searchDown.Visible = false;
				searchText.Image = global::BelneVel.VisualConfig.Mediator.Properties.Resources.ToolbarSearchSignal.ToBitmap();
				searchText.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchText.ToolTip@SignalConnectionCommandResources", CultureInfo.CurrentUICulture);
				// The source bit information label reappears only when it has text, and its width
				// is then recomputed from the current toolbar bounds.
				if (!string.IsNullOrEmpty(toolStripLabelBitInformationSource.Text))
				{
					toolStripLabelBitInformationSource.Visible = true;
					CalculateToolStripLabelWidths();
				}
			}
		}
		#endregion

		/// <summary>
		/// Sets the member variables toolStripLabelBitInformationSource.Width and 
		/// toolStripLabelBitInformationDestination.Width based on the tool panel size.
		/// There's a short space between the tool bars and the labels that is also considered.
		/// </summary>
		private void CalculateToolStripLabelWidths()
		{
			// The source label fills the gap from the right edge of the delete-source button to
			// the right edge of the left toolbar. For example, a toolbar right edge of 400 and a
			// button right edge of 250 give 400 - 250 - 4 = 146.
			toolStripLabelBitInformationSource.Width = toolStripToolsLeft.Right - deleteSignalSource.Bounds.Right - 4; // 4 is space between the toolbars and the labels on both sides
			// The destination label spans from the right edge of the non-connected filter button
			// to the left edge of the edit-destination button, minus that button's width. For
			// example, a left edge of 600, a right edge of 300 and a width of 24 give 600 - 300 -
			// 4 - 24 = 272.
			toolStripLabelBitInformationDestination.Width = editSignalDestination.Bounds.Left - filterNonConnected.Bounds.Right - 4 - editSignalDestination.Width; // 4 is space between the toolbars and the labels on both sides
		}

		/// <summary>
		/// Opens the filter dialog for one side with that side's FilterOptions object and full item
		/// list. Only an OK result refilters the main items and connections and raises the
		/// items-changed notification; the dialog is disposed either way.
		/// </summary>
		private void FilterSignals(bool isSource)
		{
			using (FilterSignalsForm filterSignalsForm = new FilterSignalsForm())
			{
				filterSignalsForm.FilterOption = isSource ? filterOptionSource : filterOptionDestination;
				filterSignalsForm.Signals = isSource ? mainItemsSource : mainItemsDestination;

				if (filterSignalsForm.ShowDialog(this) == DialogResult.OK)
				{
					FilterMainItems();
					// the connections need to be filtered again
					FilterConnections();
					OnItemsChanged();
				}
			}
		}

		/// <summary>
		/// Decides whether the connected and non-connected toggles hide a signal. The signal is
		/// kept when its connection state matches a checked toggle and hidden otherwise: both
		/// checked keeps every signal, both unchecked hides every signal. Checked is tested as a
		/// bit mask, so other flags set alongside it do not change the result.
		/// </summary>
		private bool IsItemFilteredForConnections(ConnectableSignal signal)
		{
			if (((FilterConnectedState() & CommandStates.Checked) == CommandStates.Checked) &&
				signalConnectionService.Connections.IsSignalConnected(signal)
				||
				((FilterNonConnectedState() & CommandStates.Checked) == CommandStates.Checked) &&
				!signalConnectionService.Connections.IsSignalConnected(signal))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when the signal is to be hidden from that side's list. The tests run in
		/// order and the first one that fails decides: data type, text, name range, then the input
		/// and output toggles. Example: filter text "TEMP" keeps a signal whose signal column shows
		/// "tank_temp1", because both strings are upper-cased with the invariant culture before the
		/// substring test.
		/// </summary>
		private bool IsItemFiltered(ConnectableSignal signal, bool isSource)
		{
			FilterOptions filterOption = isSource ? filterOptionSource : filterOptionDestination;
			//Check Filter for data type
			if (filterOption.IsFilterDataTypeActive == true)
			{
				if (!signal.DataType.Equals(filterOption.DataType))
				{
					return true;
				}
			}
			// Only columns whose content type is Signal are searched, and the signal is kept if
			// any one of them contains the filter text.
			if (string.IsNullOrEmpty(filterOption.Text) == false)
			{
				ListProvider listProvider = isSource ? browserSource : browserDestination;
				bool found = false;
				IList<ConnectionControlColumn> columnList = isSource ? columnListSource : columnListDestination;
				foreach (ConnectionControlColumn column in columnList)
				{
					//Only search in the cells of the column containing signals
					if (column.ContentTypes == ConnectionControlColumn.ColumnContentTypes.Signal &&
						GetText(
							column.
							Name,
							listProvider,
							signal).ToUpperInvariant().
							Contains(filterOption.Text.ToUpperInvariant()))
					{
						found = true;
						break;
					}
				}
				//if nothing was found at all, ignore this signal
				if (found == false)
				{
					return true;
				}
			}
			//Check if the signal is in the filtered range
			if (filterOption.SignalFrom != null &&
				StringLogicalComparer.Compare(filterOption.SignalFrom.DisplayName, signal.DisplayName) > 0)
			{
				return true;
			}
			if (filterOption.SignalTo != null &&
				StringLogicalComparer.Compare(filterOption.SignalTo.DisplayName, signal.DisplayName) < 0)
			{
				return true;
			}
			// These toggle states are compared for exact equality with Checked, unlike the
			// bit-mask test used for the connection toggles.
			if (isSource)
			{
				if (FilterInputSourceState() != CommandStates.Checked && signal.IOType == IOType.Input)
				{
					return true;
				}
				if (FilterOutputSourceState() != CommandStates.Checked && signal.IOType == IOType.Output)
				{
					return true;
				}
				// When both direction toggles are off, every signal on this side is hidden,
				// including any whose IOType is neither Input nor Output.
				if (FilterInputSourceState() != CommandStates.Checked
					&& FilterOutputSourceState() != CommandStates.Checked)
				{
					return true;
				}
			}
			else
			{
				if (FilterInputDestinationState() != CommandStates.Checked
					&& signal.IOType == IOType.Input)
				{
					return true;
				}
				if (FilterOutputDestinationState() != CommandStates.Checked
					&& signal.IOType == IOType.Output)
				{
					return true;
				}
				if (FilterInputDestinationState() != CommandStates.Checked
					&& FilterOutputDestinationState() != CommandStates.Checked)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds one side's full item list from the tree item currently selected on that side,
		/// and the provider's orientation picks the side. The old list is cleared first, so with no
		/// tree selection the side ends up with an empty list. Otherwise the field is replaced by
		/// the list the connection service returns.
		/// </summary>
		private void GetMainItemList(ListProvider listProvider)
		{
			// Only this control's two browser providers are accepted; any other provider throws
			// ArgumentException.
			if (listProvider != browserSource && listProvider != browserDestination)
			{
				throw new ArgumentException("The list passed by the ConnectionCtrl is unknown.", "listProvider");
			}
			if (listProvider.Orientation == AdapterOrientation.Left)
			{
				mainItemsSource.Clear();
				if (selectedTreeItemSource != null)
				{
					//Getting IIOsignal from Original signal(added due to change in Mediator project)
					IList<IIOSignal> signals = listProvider.Browser.GetIOSignals(selectedTreeItemSource);
					mainItemsSource = (signalConnectionService.GetConnectableSignalsFromOriginalSignals(signals));
				}
			}
			if (listProvider.Orientation == AdapterOrientation.Right)
			{
				mainItemsDestination.Clear();
				if (selectedTreeItemDestination != null)
				{
					IList<IIOSignal> signals = listProvider.Browser.GetIOSignals(selectedTreeItemDestination);
					mainItemsDestination = (signalConnectionService.GetConnectableSignalsFromOriginalSignals(signals));
				}
			}
		}

		/// <summary>
		/// Yields "IOMappingDocument" when the framework reports a focused framework window and an
		/// empty string otherwise. Every toolbar command is executed with this context.
		/// </summary>
		private string GetWindowContext()
		{
			string context = "";

			//check the IO mapping document editor 
			if (uiFramework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow") != null)
			{
				context = "IOMappingDocument";
			}
			return context;
		}

		private void filterSignalSource_Click(object sender, EventArgs e)
		{
			// Every toolbar click runs through the host command manager. A command name that is
			// not registered throws GeneralSyritiaException instead of doing nothing.
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterSourceDialog");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterSourceDialog"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterInputSource_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterInputSource");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterInputSource"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterOutputSource_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterOutputSource");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterOutputSource"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void createSignalSource_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.CreateSignalSource");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.CreateSignalSource"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void searchSignalSource_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.SearchSignalSource");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.SearchSignalSource"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		/// <summary>
		/// Unlike the other buttons, this one runs the general Edit.Find command rather than a
		/// ConnectionTool command.
		/// </summary>
		private void searchText_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("Edit.Find");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "Edit.Find"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void searchUp_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.SearchUp");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.SearchUp"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void searchDown_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.SearchDown");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.SearchDown"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterInputDestination_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterInputDestination");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterInputDestination"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterOutputDestination_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterOutputDestination");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterOutputDestination"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterSignalDestination_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterDestinationDialog");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterDestinationDialog"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void createSignalDestination_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.CreateSignalDestination");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.CreateSignalDestination"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void searchSignalDestination_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.SearchSignalDestination");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.SearchSignalDestination"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterConnected_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterConnected");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterConnected"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void filterNonConnected_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.FilterNonConnected");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.FilterNonConnected"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void toolDisconnect_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.Disconnect");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.Disconnect"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		private void toolConnect_Click(object sender, EventArgs e)
		{
			CommandInfo commandInfo = ((ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager))).GetCommandInfo("ConnectionTool.Connect");
			if (commandInfo == null)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "Command {0} not found!", "ConnectionTool.Connect"));
			}
			commandInfo.Execute(GetWindowContext(), this);
		}

		/// <summary>
		/// Replaces one signal on the given side with the pieces the connection service splits it
		/// into for the given data type, and returns those pieces. An empty result leaves both
		/// lists untouched and returns the empty list. Example: if one signal splits into four and
		/// one piece fails IsItemFiltered, one entry is removed from each list, four are appended
		/// to the main list and three to the filtered list.
		/// </summary>
		private IList<ConnectableSignal> Split(ConnectableSignal signal, IecType dataType, bool isSource)
		{
			IList<ConnectableSignal> signals = new List<ConnectableSignal>(signalConnectionService.SplitSignal(signal, dataType));
			if (signals.Count > 0)
			{
				if (isSource)
				{
					mainItemsSource.Remove(signal);
					filteredItemsSource.Remove(signal);
					foreach (ConnectableSignal s in signals)
					{
						mainItemsSource.Add(s);
						if (IsItemFiltered(s, true) == false)
						{
							filteredItemsSource.Add(s);
						}
					}
					// With a dialog filter active, the whole side and the connections are
					// refiltered as well, on top of the per-piece check above.
					if (filterOptionSource.IsFilterActive)
					{
						FilterMainItems();
						FilterConnections();
					}
				}
				else
				{
					mainItemsDestination.Remove(signal);
					filteredItemsDestination.Remove(signal);
					foreach (ConnectableSignal s in signals)
					{
						mainItemsDestination.Add(s);
						if (IsItemFiltered(s, false) == false)
						{
							filteredItemsDestination.Add(s);
						}
					}
					if (filterOptionDestination.IsFilterActive)
					{
						FilterMainItems();
						FilterConnections();
					}
				}
			}
			return signals;
		}
		#region IConnectionControl Members

		/// <summary>
		/// Sets the print parameters.
		/// </summary>
		private void InitializePrintParameters()
		{
			// Sets up the printable area and empty print lists. PrintItems calls this before
			// PreparePrintingConnections fills those lists.
			printRowElementList = new List<PrintRowElement>();
			Rectangle rectSource;
			Rectangle rectDestination;

			// In landscape the paper width and height are swapped before the margins are taken
			// off. Example: paper of 827 x 1169 with margins of 100 on every side gives 627 x 969
			// in portrait and 969 x 627 in landscape, both starting at (100, 100).
			if (printDocument.DefaultPageSettings.Landscape)
			{
				pageRect = new Rectangle(
					printDocument.DefaultPageSettings.Margins.Left,
					printDocument.DefaultPageSettings.Margins.Top,
					printDocument.DefaultPageSettings.PaperSize.Height - (printDocument.DefaultPageSettings.Margins.Left + printDocument.DefaultPageSettings.Margins.Right),
					printDocument.DefaultPageSettings.PaperSize.Width - (printDocument.DefaultPageSettings.Margins.Bottom + printDocument.DefaultPageSettings.Margins.Top));
			}
			else
			{
				pageRect = new Rectangle(
					printDocument.DefaultPageSettings.Margins.Left,
					printDocument.DefaultPageSettings.Margins.Top,
					printDocument.DefaultPageSettings.PaperSize.Width - (printDocument.DefaultPageSettings.Margins.Left + printDocument.DefaultPageSettings.Margins.Right),
					printDocument.DefaultPageSettings.PaperSize.Height - (printDocument.DefaultPageSettings.Margins.Bottom + printDocument.DefaultPageSettings.Margins.Top));
			}
			headerHeight = 20;

			pageNumber = 1;
			// The header sits in the top margin, 20 units above the printable area, and the footer
			// starts 5 units below its bottom. The margins must be at least that large for both to
			// stay on the paper.
			rectPageHeader = new Rectangle(pageRect.Left, pageRect.Top - headerHeight, pageRect.Width, headerHeight);
			reactPageFooter = new Rectangle(pageRect.Left, pageRect.Bottom + 5, pageRect.Width, headerHeight);

			// The font is created once and reused by later print runs.
			if (pageFont == null)
			{
				pageFont = new Font("Arial", 8, FontStyle.Regular);
			}
			// The printable width is split into two halves, source on the left and destination on
			// the right. With integer division an odd width such as 627 gives 313 + 313 and leaves
			// one unit unused.
			rectSource = new Rectangle(pageRect.Left, pageRect.Top, pageRect.Width / 2, pageRect.Height);
			rectDestination = new Rectangle(rectSource.Right, rectSource.Top, pageRect.Width / 2, pageRect.Height);

			printItemList = new List<PrintItem>(0);
			printRowElementList.Clear();

			sourceRect = rectSource;
			destinationRect = rectDestination;
		}

		/// <summary>
		/// Prints the page.
		/// </summary>
		/// <param name="graphics">Current graphics.</param>
		/// <returns>True if printing is not completed, else false.</returns>
		public Boolean Print(System.Drawing.Graphics graphics)
		{
			// Draws the header and footer, then the rows through PrintRows, whose result tells the
			// caller whether another page is needed. A null graphics draws nothing and returns
			// false, which ends printing.
			if (graphics != null)
			{
				this.DrawPageHeader(graphics);
				this.DrawPageFooter(graphics);

				return PrintRows(graphics);
			}
			return false;
		}

		/// <summary>
		/// Prints the items.
		/// </summary>
		public void PrintItems()
		{
			// Must run before the first Print call. It rebuilds the row list, then resets the page
			// number and row position and records the title and the current time.
			InitializePrintParameters();

			this.PreparePrintingConnections();

			this.pageNumber = 1;
			this.projectTitle = Properties.Resources.PrintTitle;
			this.currentDate = DateTime.Now;
			this.currentRow = 0;
		}

		/// <summary>
		/// Resets the print setting.
		/// </summary>
		private void ResetPrintSetting()
		{
			// Only rewinds the page and row counters. The prepared row list, title and date are
			// kept, so the same content can be printed again.
			pageNumber = 1;
			currentRow = 0;
		}

		/// <summary>
		/// Prepares the printing connections.
		/// </summary>
		private void PreparePrintingConnections()
		{
			// Works on a copy of the connection list, so sorting does not reorder the service's
			// collection.
			List<IConnection> connecitons = new List<IConnection>(signalConnectionService.Connections.AllConnections);
			String sortColumnName = signalDetailedConnectionsControl.SortColumnName;
			// The sort column name carries a two-character prefix. A "1#" prefix
			// (case-insensitive) marks a source column, and the prefix is stripped before the name
			// is passed to the comparer.
			Boolean isSourceResource = sortColumnName.StartsWith("1#", StringComparison.OrdinalIgnoreCase);
			sortColumnName = sortColumnName.Substring(2);
			connecitons.Sort(new SignalProviderComparer(signalConnectionService, sortColumnName, signalDetailedConnectionsControl.SortColumnOrder, true, isSourceResource));

			// Connections whose Error is true are left out. The rest are grouped by source
			// provider, destination provider and both tree paths: a linear scan of printItemList
			// looks for a matching group, and a new group is appended when none matches.
			foreach (IConnection currentConnection in connecitons)
			{
				if (currentConnection.Error != true)
				{

					String treeNodeSource = GetTreeNode(currentConnection.From.SignalProviderSystemName, currentConnection.From.SignalSystemName);
					String treeNodeDestination = GetTreeNode(currentConnection.To.SignalProviderSystemName, currentConnection.To.SignalSystemName);

					PrintItem printItem = null;

					foreach (PrintItem pItem in printItemList)
					{
						if (pItem.SourceProvider.Equals(currentConnection.From.SignalProviderSystemName) &&
							pItem.DestinationProvider.Equals(currentConnection.To.SignalProviderSystemName) &&
							pItem.SourceTree.Equals(treeNodeSource) && pItem.DestinationTree.Equals(treeNodeDestination))
						{
							printItem = pItem;
							break;
						}
					}

					if (printItem == null)
					{
						printItem = new PrintItem(currentConnection.From.SignalProviderSystemName, currentConnection.To.SignalProviderSystemName, treeNodeSource, treeNodeDestination);
						printItemList.Add(printItem);
					}

					printItem.ConnectedItemList.Add(currentConnection);
				}
			}

			// Groups are ordered by PrintItem's own comparison, then each group's connections by
			// the grid's sort column and order.
			printItemList.Sort();

			foreach (PrintItem item in printItemList)
			{
				item.ConnectedItemList.Sort(
					new SignalProviderComparer(signalConnectionService,
					sortColumnName, signalDetailedConnectionsControl.SortColumnOrder, false, isSourceResource));

				// Each group emits a blank line, a source heading, a destination heading and a
				// column header, then one row per connection. Example: groups with 3 and 1
				// connections give 4 + 3 + 4 + 1 = 12 rows, which becomes rowCount.
				PrintRowElement tempPrintRowElement = new PrintRowElement(PrintRowElement.RowElement.BlankLine);
				printRowElementList.Add(tempPrintRowElement);
				tempPrintRowElement = new PrintRowElement(item.SourceProvider, item.SourceTree, true);
				printRowElementList.Add(tempPrintRowElement);
				tempPrintRowElement = new PrintRowElement(item.DestinationProvider, item.DestinationTree, false);
				printRowElementList.Add(tempPrintRowElement);
				tempPrintRowElement = new PrintRowElement(PrintRowElement.RowElement.Header);
				printRowElementList.Add(tempPrintRowElement);

				foreach (IConnection currentConnection in item.ConnectedItemList)
				{
					// Each signal is resolved from its provider first. When the provider has no
					// I/O signal of that name, it is looked up through the connection service
					// instead.
					IIOSignal tempSignal = signalConnectionService.GetSignalProvider(currentConnection.From.SignalProviderSystemName).GetIOSignal(currentConnection.From.SignalSystemName);
					IIOSignal tempSignal1 = signalConnectionService.GetSignalProvider(currentConnection.To.SignalProviderSystemName).GetIOSignal(currentConnection.To.SignalSystemName);
					ConnectableSignal signalSource;
					if (tempSignal == null)
					{
						signalSource = this.signalConnectionService.GetConnectableSignal(currentConnection.From.SignalSystemName, currentConnection.From.SignalProviderSystemName);
					}
					else
					{
						signalSource = new ConnectableSignal(tempSignal);
					}
					ConnectableSignal signalDestination;
					if (tempSignal1 == null)
					{
						signalDestination = this.signalConnectionService.GetConnectableSignal(currentConnection.To.SignalSystemName, currentConnection.To.SignalProviderSystemName);
					}
					else
					{
						signalDestination = new ConnectableSignal(tempSignal1);
					}
					tempPrintRowElement = new PrintRowElement(signalSource, signalDestination);
					printRowElementList.Add(tempPrintRowElement);
				}
			}

			rowCount = printRowElementList.Count;
		}

		/// <summary>
		/// Gets the tree node.
		/// </summary>
		/// <param name="providerSystemName">Name of the provider system.</param>
		/// <param name="signalSystemName">Name of the signal system.</param>
		/// <returns>Tree node</returns>
		private String GetTreeNode(String providerSystemName, String signalSystemName)
		{
			// Builds the path of tree item display names from a root down to the tree item that
			// holds the signal, joined by " / ". For example, root PLC, child Rack1 and leaf
			// Module3 give "PLC / Rack1 / Module3". It throws when either the signal or its tree
			// item cannot be found.
			ISignalProvider provider = signalConnectionService.GetSignalProvider(providerSystemName);
			IIOSignal ioSignal = provider.GetIOSignal(signalSystemName);
			ConnectableSignal signal;
			if (ioSignal == null)
			{
				signal = this.signalConnectionService.GetConnectableSignal(signalSystemName, providerSystemName);
			}
			else
			{
				signal = new ConnectableSignal(ioSignal);
			}
			if (signal == null)
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "The connected signal {0} of provider {1} is unknown!", signalSystemName, providerSystemName));
			}
			ITreeItem treeItem;
			// A compact signal is located by its first original signal.
			if (signal.SignalKind == SignalKind.Compact)
			{
				treeItem = provider.GetTreeItem(signal.OriginalSignals[0]);
			}
			else
			{
				treeItem = provider.GetTreeItem(signal.OriginalSignal);
			}
			if (treeItem == null)
			{
				throw new ConnectionValuesInvalidException(
					string.Format(
						CultureInfo.InvariantCulture,
						"The SignalProvider can not find the signal {0} in a tree item!",
						signal.DisplayName));
			}
			String treeNodePath = "";
			// nodes is a shared field that FindTreeChild fills, so it is cleared before each
			// lookup.
			nodes.Clear();

			foreach (ITreeItem item in provider.TreeItems)
			{
				this.FindTreeChild(item, treeItem);
			}

			// FindTreeChild adds names leaf first, so the list is read backwards to put the root
			// first.
			for (Int32 i = nodes.Count - 1; i >= 0; i--)
			{
				treeNodePath += nodes[i];


				if (i > 0)
				{

					treeNodePath += " / ";
				}
			}

			return treeNodePath;
		}

		private Boolean FindTreeChild(ITreeItem item, ITreeItem treeItem)
		{
			// Searches depth-first and matches by display name, not by object identity. On a match
			// the item's own name is added, and each ancestor adds its name as the recursion
			// unwinds, which gives a leaf-to-root list. A null SubItems ends that branch.
			if (treeItem.DisplayName == item.DisplayName)
			{
				nodes.Add(item.DisplayName);
				return true;
			}

			if (item.SubItems == null)
			{
				return false;
			}

			foreach (ITreeItem currentItem in item.SubItems)
			{
				if (FindTreeChild(currentItem, treeItem))
				{
					nodes.Add(item.DisplayName);
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
