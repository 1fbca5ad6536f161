using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.UI.Controls
{
  using System.Diagnostics.CodeAnalysis;

  public partial class DtmSelectionControl : UserControl
  {
    // Eventhandler for the selection information changed event
    private EventHandler<SelectionInformationChangedEventArgs> selectionInformationChanged;

    // (sub)system, device or module the selection is made for
    private IAbstractItem item;

    public event EventHandler<SelectionInformationChangedEventArgs> SelectionInformationChanged
    {
      add
      {
        this.selectionInformationChanged += value;
      }
      remove
      {
        this.selectionInformationChanged -= value;
      }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="DtmSelectionControl"/> class.
    /// </summary>
    public DtmSelectionControl()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes the Controls
    /// </summary>
    /// <param name="item">Select Dtm for Specified Item</param>
    /// <param name="disableSelectDtmForAllInstances">Indicates if the "select for all instances" should be disabled for a known kind</param>
    /// <param name="enabledisableSelectDtmForAllInstancesCheckBox">Indicates if the "select for all instances" check box is enabled</param>
    public void Initialize(IAbstractItem item, bool disableSelectDtmForAllInstances, bool enabledisableSelectDtmForAllInstancesCheckBox)
    {
      // Stays true only when the item offers at least one usable DTM proxy; the selection step
      // below is skipped otherwise.
      bool hasUsableDtmProxies = true;
      IDtmProxy selectedDtmProxy = null;

      this.item = item;

      if (this.item == null)
      {
        throw new ArgumentNullException("item");
      }
      this.SuspendLayout();
      this.dtmProxiesListView.BeginUpdate();
      // Clear drops the designer's placeholder rows and also the columns, so the columns are
      // rebuilt on every call and Initialize can be repeated for another item.
      this.dtmProxiesListView.Clear();
      this.dtmProxiesListView.View = View.Details;
      this.dtmProxiesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;

      // Create columns for the items and subitems.
      ColumnHeader columnHeaderName = new ColumnHeader();
      columnHeaderName.Text = "Name";
      columnHeaderName.Width = 90;

      ColumnHeader columnHeaderVendor = new ColumnHeader();
      columnHeaderVendor.Text = "Vendor";
      columnHeaderVendor.Width = 90;

      ColumnHeader columnHeaderVersion = new ColumnHeader();
      columnHeaderVersion.Text = "Version";
      columnHeaderVersion.Width = 70;

      this.dtmProxiesListView.Columns.AddRange(new[] {columnHeaderName, columnHeaderVendor, columnHeaderVersion});

      IList<IDtmProxy> dtmProxies = item.UsableDtmProxies;

      if (dtmProxies != null && dtmProxies.Count > 0)
      {
        foreach (IDtmProxy dtmProxy in dtmProxies)
        {
          // Each proxy must also implement IProjectNode or the cast throws. The Tag keeps the
          // proxy so a selected row maps back to it.
          ListViewItem listItem = new ListViewItem(new[] { dtmProxy.Name, ((IProjectNode)dtmProxy).Vendor, ((IProjectNode)dtmProxy).Version }, 0);
          listItem.Tag = dtmProxy;
          this.dtmProxiesListView.Items.Add(listItem);
        }
        // ensure correct size of the listView columns
        this.dtmProxiesListView.Columns[0].Width = -1;
      }
      else
      {
        hasUsableDtmProxies = false;
      }

      // Falls back to the first proxy when the item has none selected or its selection is not
      // among the usable ones. The highlighted row is the one listing this proxy.
      if (hasUsableDtmProxies == true)
      {
        // select the DTM in the ListView which is selected in the file
        if (item.SelectedDtmProxy != null && dtmProxies.Contains(item.SelectedDtmProxy))
        {
          selectedDtmProxy = item.SelectedDtmProxy;
        }
        else
        {
          selectedDtmProxy = dtmProxies[0];
        }

        // arm item selection
        if (selectedDtmProxy != null && this.item.IndexOfSelectedEntry >= 0)
        {
          // Rows are listed in the order of dtmProxies, so the proxy's index is its row.
          // Selecting fires ItemSelectionChanged, which already raises the event once.
          this.dtmProxiesListView.Items[dtmProxies.IndexOf(selectedDtmProxy)].Selected = true;

          this.dtmProxiesListView.Select();
          this.dtmProxiesListView.Refresh();
        }
      }
      // Changing Checked here fires CheckedChanged and raises the event with the current row; the
      // call below then reports selectedDtmProxy last.
      this.selectDtmForAllInstancesCheckBox.Checked = !disableSelectDtmForAllInstances;
      this.selectDtmForAllInstancesCheckBox.Enabled = enabledisableSelectDtmForAllInstancesCheckBox;
      this.dtmProxiesListView.EndUpdate();
      this.ResumeLayout(true);
      // Raised even for an empty list, then with a null proxy.
      this.OnSelectedDtmProxyChanged(selectedDtmProxy, selectDtmForAllInstancesCheckBox.Checked);
    }

    /// <summary>
    /// Raises the SelectionInformationChanged event of this instance
    /// </summary>
    /// <param name="selectedDtmProxy">the selected DTM proxy.</param>
    /// <param name="selectDtmForAllInstances">Indicates if the selected DTM should be applied for all instances</param>
    protected void OnSelectedDtmProxyChanged(IDtmProxy selectedDtmProxy, bool selectDtmForAllInstances)
    {
      if (this.selectionInformationChanged != null)
      {
        this.selectionInformationChanged(this, new SelectionInformationChangedEventArgs(selectedDtmProxy, selectDtmForAllInstances));
      }
    }

    /// <summary>
    /// Dtm changed
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event arguments</param>
    private void dtmProxysListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      // Also runs when a row is deselected; the index is recorded either way, but the event is
      // raised only while a row stays selected.
      this.item.IndexOfSelectedEntry = e.ItemIndex;
      ListView listView = sender as ListView;
      if (listView != null && listView.SelectedItems.Count > 0)
      {
        ListViewItem selectedItem = listView.SelectedItems[0];
        IDtmProxy dtmProxy;
        if (selectedItem != null)
        {
          dtmProxy = selectedItem.Tag as IDtmProxy;
        }
        else
        {
          dtmProxy = null;
        }
        this.OnSelectedDtmProxyChanged(dtmProxy, this.selectDtmForAllInstancesCheckBox.Checked);
      }
    }

    /// <summary>
    /// App Dtm for selected instance switch
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event arguments</param>
    private void selectDtmForAllInstancesCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Re-selects the stored row and focuses the list, then reports that row with the new flag;
      // with no row selected the proxy is null.
      ListViewItem selectedItem = this.dtmProxiesListView.SelectedItems.Count > 0 ? this.dtmProxiesListView.SelectedItems[0] : null;
      IDtmProxy dtmProxy;
      if (selectedItem != null)
      {
        dtmProxy = selectedItem.Tag as IDtmProxy;
        if (dtmProxy != null && this.item.IndexOfSelectedEntry >= 0)
        {
          this.dtmProxiesListView.Items[this.item.IndexOfSelectedEntry].Selected = true;

          this.dtmProxiesListView.Select();
          this.dtmProxiesListView.Refresh();
        }
      }
      else
      {
        dtmProxy = null;
      }
      this.OnSelectedDtmProxyChanged(dtmProxy, this.selectDtmForAllInstancesCheckBox.Checked);
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId="components",
      Justification="Is disposed via _disposableItems"
      )]
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on an explicit Dispose; when disposing is false only the base
      // class runs.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

  }
}
