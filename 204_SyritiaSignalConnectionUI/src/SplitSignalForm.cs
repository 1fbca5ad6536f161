using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.SignalConnection.UI
{
  /// <summary>
  /// Asks which data type a signal is split into, when it can be split into more than one.
  /// </summary>
  public class SplitSignalForm : Form
  {
    private readonly ListBox splitToListBox;
    private readonly Button ok;

    /// <summary>
    /// Initializes the dialog for a signal and the data types it can be split into.
    /// </summary>
    /// <param name="signal">The signal to split.</param>
    /// <param name="splitToList">The data types its members can have.</param>
    public SplitSignalForm(ConnectableSignal signal, ReadOnlyCollection<IecType> splitToList)
    {
      if (signal == null)
      {
        throw new ArgumentNullException("signal");
      }
      if (splitToList == null || splitToList.Count == 0)
      {
        throw new ArgumentException("There is no data type to split into.", "splitToList");
      }

      Text = "Split " + signal.DisplayName;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(280, 220);

      Label label = new Label();
      label.AutoSize = true;
      label.Location = new Point(12, 12);
      label.Text = signal.DisplayName + " (" + signal.DataType + ") split into:";

      splitToListBox = new ListBox();
      splitToListBox.Location = new Point(12, 36);
      splitToListBox.Size = new Size(256, 134);
      foreach (IecType type in splitToList)
      {
        splitToListBox.Items.Add(type);
      }
      splitToListBox.SelectedIndex = 0;
      splitToListBox.DoubleClick += (sender, e) => { DialogResult = DialogResult.OK; };

      ok = new Button();
      ok.Text = "OK";
      ok.DialogResult = DialogResult.OK;
      ok.Location = new Point(112, 182);

      Button cancel = new Button();
      cancel.Text = "Cancel";
      cancel.DialogResult = DialogResult.Cancel;
      cancel.Location = new Point(193, 182);

      Controls.Add(label);
      Controls.Add(splitToListBox);
      Controls.Add(ok);
      Controls.Add(cancel);
      AcceptButton = ok;
      CancelButton = cancel;
    }

    /// <summary>The data type chosen.</summary>
    public IecType SplitTo
    {
      get { return (IecType)splitToListBox.SelectedItem; }
      set { splitToListBox.SelectedItem = value; }
    }
  }
}
