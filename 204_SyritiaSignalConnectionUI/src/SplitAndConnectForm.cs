/*
 * Dialog that shows a signal and the IecType it is split into, lists one entry per split part, and
 * returns the chosen entry's text through ConnectTo; a double-click presses the accept button.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  public partial class SplitAndConnectForm : Form
  {
    private ISignalConnectionService signalConnectionService;
    private ConnectableSignal originalSignal;
    private IecType splitDataType;

    public SplitAndConnectForm(ISignalConnectionService connectionService, ConnectableSignal signal, IecType dataType)
    {
      this.signalConnectionService = connectionService;
      this.originalSignal = signal;
      this.splitDataType = dataType;

      InitializeComponent();

      this.splitToTextBox.Text = this.splitDataType.ToString();
      this.originalSignalTextBox.Text = this.originalSignal.DisplayName;
      SplitSignals();
    }

    private void SplitSignals()
    {
      int count = signalConnectionService.GetSplitCount(originalSignal.DataType, splitDataType);
      for (int i = 0; i < count; ++i)
      {
        // Parts are numbered from zero, so a count of 3 for signal Motor gives Motor#0, Motor#1
        // and Motor#2; a count of zero leaves the list empty.
        string signalName = string.Format("{0}#{1}", originalSignal.DisplayName, i);
        connectToListBox.Items.Add(signalName);
      }
    }

    public string ConnectTo
    {
      get
      {
        // Null when no entry is chosen, since nothing is preselected.
        return (string)connectToListBox.SelectedItem;
      }
    }

    private void connectToListBox_DoubleClick(object sender, EventArgs e)
    {
      this.AcceptButton.PerformClick();
    }
  }
}
