/*
 * Presents a LoadData as mass, mass center point and inertia for display, and tracks which of its
 * properties should be highlighted. The static GetDifferentProperties walks a fixed list of
 * property paths and yields each one whose value differs between two view models. The caller
 * passes such a set to SetDiff, and HasProperty then answers highlight queries by name. IsEquals
 * compares the underlying LoadData values directly.
 */
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.View.Controls;

namespace BelneVel.ToolBaseManagement.Merge.Compare {
  using System.Collections.Generic;
  using System.Diagnostics;

  [DebuggerDisplay("{LoadData}")]
  public class LoadDataViewModel : IPropertyHighlighter {
    public LoadDataViewModel(LoadData loadData) {
      LoadData = loadData;
    }

    public FrameViewModel Inertia {
      // A new FrameViewModel wrapper is built on every read, and the same holds for
      // MassCenterPoint.
      get { return new FrameViewModel(LoadData.Inertia); }
    }

    public LoadData LoadData { get; private set; }

    public double Mass {
      get { return LoadData.Mass; }
    }

    public FrameViewModel MassCenterPoint {
      get { return new FrameViewModel(LoadData.MassCenterPoint); }
    }

    public ICollection<string> SelectedProperty { get; set; }

    private static IEnumerable<string> PropertiesToCheck {
      get {
        yield return "Mass";
        yield return "MassCenterPoint.X";
        yield return "MassCenterPoint.Y";
        yield return "MassCenterPoint.Z";
        yield return "MassCenterPoint.A";
        yield return "MassCenterPoint.B";
        yield return "MassCenterPoint.C";
        // JX, JY and JZ are read from the X, Y and Z components of Inertia.
        yield return "JX";
        yield return "JY";
        yield return "JZ";
      }
    }

    public static IEnumerable<string> GetDifferentProperties(LoadDataViewModel dataA, LoadDataViewModel dataB) {
      foreach (var prop in PropertiesToCheck) {
        // If either view model is null, nothing is yielded for any property.
        if (dataA != null && dataB != null) {
          var state1 = dataA.GetPropertyValue(prop);
          var state2 = dataB.GetPropertyValue(prop);

          // Every name in PropertiesToCheck has a case in GetPropertyValue, so state1 is never the
          // null default here.
          if (!state1.Equals(state2))
            yield return prop;
        }
      }
    }

    public static bool IsEquals(LoadDataViewModel x, LoadDataViewModel y) {
      if (x == null && y == null)
        return true;
      // Reached only when at least one side is non-null, so a single null means the two are
      // unequal.
      if (y == null || x == null)
        return false;

      return x.LoadData.Equals(y.LoadData);
    }

    public void SetDiff(ICollection<string> selectedProperty) {
      SelectedProperty = selectedProperty;
    }

    private object GetPropertyValue(string name) {
      switch (name) {
      case "Mass":
        return Mass;


      case "MassCenterPoint.X":
        return MassCenterPoint.X;
      case "MassCenterPoint.Y":
        return MassCenterPoint.Y;
      case "MassCenterPoint.Z":
        return MassCenterPoint.Z;
      case "MassCenterPoint.A":
        return MassCenterPoint.A;
      case "MassCenterPoint.B":
        return MassCenterPoint.B;
      case "MassCenterPoint.C":
        return MassCenterPoint.C;

      case "JX":
        return Inertia.X;
      case "JY":
        return Inertia.Y;
      case "JZ":
        return Inertia.Z;
      // Any name not listed above yields null.
      default:
        return null;
      }
    }

    public bool HasProperty(string name) {
      if (SelectedProperty == null)
        return false;
      return SelectedProperty.Contains(name);
    }
  }
}
