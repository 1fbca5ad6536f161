/*
 * Wraps an LdcReaction and exposes its overload and underload modes for display. After
 * CompareProperties runs against another instance, HasProperty reports which of the two mode names
 * differ. Before that call, HasProperty returns false for every name.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.View.Controls;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  public class LdcViewModel : IPropertyHighlighter {
    public LdcViewModel(LdcReaction loadDataCheck) {
      LoadDataCheck = loadDataCheck;
    }

    public bool HasProperty(string name) {
      if (DifferentProperties == null)
        return false;

      return DifferentProperties.Contains(name);
    }

    public LdcReaction LoadDataCheck { get; }

    public LdcMode Overload {
      get { return LoadDataCheck.Overload; }
    }

    public LdcMode Underload {
      get { return LoadDataCheck.Underload; }
    }

    internal IList<string> DifferentProperties { get; private set; }

    public void CompareProperties(LdcViewModel other) {
      // A new list replaces the previous result, so each call reflects only the latest comparison.
      // The names added are the property names "Underload" and "Overload".
      DifferentProperties = new List<string>();

      if (Underload != other.Underload)
        DifferentProperties.Add("Underload");

      if (Overload != other.Overload)
        DifferentProperties.Add("Overload");
    }
  }
}
