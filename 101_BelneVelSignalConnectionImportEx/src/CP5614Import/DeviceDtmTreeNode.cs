/*
 * Tree node for one slave device whose text reads "(number) name", rebuilt whenever either
 * property changes, and which orders by slave number.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  public class DeviceDtmTreeNode : DtmTreeNode, IComparable
  {
    private string slaveName;
    private uint slaveNumber;

    public int CompareTo(object obj)
    {
      // DtmTreeNode.Sort calls this through List.Sort, so every child must be a DeviceDtmTreeNode
      // or the cast throws.
      return this.slaveNumber.CompareTo(((DeviceDtmTreeNode)obj).slaveNumber);
    }

    internal string SlaveName
    {
      get
      {
        return this.slaveName;
      }

      set
      {
        if (value != null)
        {
          // Whitespace runs collapse to one space, then the result is capped at 32 characters: "
          // Pump \t A " becomes "Pump A".
          value = Regex.Replace(value, @"\s+", " ").Trim();
          if (value.Length > 32)
          {
            value = value.Substring(0, 32);
          }
        }

        if (this.slaveName != value)
        {
          this.slaveName = value;
          this.UpdateText();
        }
      }
    }

    internal uint SlaveNumber
    {
      get
      {
        return this.slaveNumber;
      }

      set
      {
        if (this.slaveNumber != value)
        {
          this.slaveNumber = value;
          this.UpdateText();
        }
      }
    }

    private void UpdateText()
    {
      this.Text = string.Format("({0}) {1}", this.SlaveNumber, this.SlaveName ?? string.Empty);
    }
  }
}
