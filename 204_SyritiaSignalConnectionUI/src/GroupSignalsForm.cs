/*
 * Dialog that lists the given IecType values; the caller reads the chosen one from GroupTo, and a
 * double-click presses the accept button.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  public partial class GroupSignalsForm : Form
  {

    #region Ctor

    public GroupSignalsForm(ReadOnlyCollection<IecType> dataTypes)
    {
      if (dataTypes == null)
      {
        throw new ArgumentNullException("dataTypes");
      }

      InitializeComponent();

      foreach (IecType t in dataTypes)
      {
        listBoxGroupTo.Items.Add(t);
      }
      // Preselects the first entry so GroupTo has a value if OK is pressed at once; an empty
      // collection makes this assignment throw.
      listBoxGroupTo.SelectedIndex = 0;
    }

    #endregion

    public IecType GroupTo
    {
      get
      {
        return (IecType)listBoxGroupTo.SelectedItem;
      }
    }

    private void listBoxGroupTo_DoubleClick(object sender, EventArgs e)
    {
      this.AcceptButton.PerformClick();
    }
  }
}
