/*
 * Dialog with one row per ConnectableSignal, showing its provider's display name and signal name,
 * and returning the chosen entry through SelectedSignal. Rows are added in list order, so a row's
 * index is also its index in list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  public partial class SearchSignalForm : Form
  {
    private IList<ConnectableSignal> list;

    public SearchSignalForm(IList<ConnectableSignal> list, ISite site)
    {
      if (list == null)
      {
        throw new ArgumentNullException("list");
      }

      this.list = list;
      // Site must be set before the GetService call below, because that call asks the site for the
      // service.
      this.Site = site;

      InitializeComponent();

      ISignalConnectionService service = this.GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;

      foreach (ConnectableSignal c in list)
      {
        ListViewItem item = new ListViewItem();
        // Uses OriginalSignal when it is set, otherwise the first of OriginalSignals.
        IIOSignal signal = c.OriginalSignal;
        if (signal == null)
        {
          signal = c.OriginalSignals[0];
        }
        // Falls back to the raw system name when the service knows no provider by that name.
        ISignalProvider signalProvider = service.GetSignalProvider(signal.SignalProviderSystemName);
        if(signalProvider == null)
        {
          item.Text = signal.SignalProviderSystemName;
        }else
        {
        item.Text = signalProvider.DisplayName;
        }
        item.SubItems.Add(signal.Name);
        signalListView.Items.Add(item);
      }
      // Preselects the first row; an empty list makes this throw.
      signalListView.Items[0].Selected = true;
    }

    public ConnectableSignal SelectedSignal
    {
      get
      {
        return list[signalListView.SelectedIndices[0]];
      }
    }

    private void signalListView_DoubleClick(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
    }

    private void signalListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      // OK stays enabled only while a row is selected.
      buttonOK.Enabled = signalListView.SelectedItems.Count != 0;
    }
  }
}
