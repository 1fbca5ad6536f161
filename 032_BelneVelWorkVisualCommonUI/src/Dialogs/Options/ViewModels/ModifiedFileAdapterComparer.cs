/*
 * Orders modified-file adapters for display by folding three ranks into one integer per file. The
 * ranks are a location rank from the path prefix, a type rank from the restore flags and
 * modification type, and a path rank from comparing the two paths with each other. Both totals are
 * computed and compared, so the result is only -1, 0 or 1. UseHistory should be set before sorting
 * because it changes which type ranks apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.Contracts;


namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Compares modified files by their location first.
  /// Secondary sorting by ModificationType and thirdly by path.
  /// </summary>
  public class ModifiedFileAdapterComparer : IComparer<ModifiedFileAdapter>, IComparer
  {
    // File location
    private const int LocationOrderConfig = 100;
    private const int LocationOrderKrc = 200;
    /// <summary>
    /// Location ranks are 100 apart, while type plus path ranks run from 11 (10 + 1) to 94 (91 +
    /// 3), so a file's location always outweighs its type and path.
    /// </summary>
    private const int LocationOrderOthers = 300;

    // Restore modification type
    private const int TypeOrderIsRestoreAddPossible = 30;
    /// <summary>
    /// Restore ranks 30 to 60 lie between Overwrite (20) and Manipulate (70), so restorable files
    /// sort after plain adds and overwrites and before manipulations, updates and removals.
    /// </summary>
    private const int TypeOrderIsRestoreOverwritePossible = 40;
    private const int TypeOrderIsRestoreManipulatePossible = 50;
    private const int TypeOrderIsRestoreRemove = 60;

    // Original modification type
    private const int TypeOrderAdd = 10;
    private const int TypeOrderOverwrite = 20;
    private const int TypeOrderManipulate = 70;
    private const int TypeOrderFileUpdate = 80;
    private const int TypeOrderRemove = 90;
    private const int TypeOrderUndefined = 91;

    // Path compare
    private const int PathOrderXLessThanY = 1;
    private const int PathOrderXEqualsY = 2;
    private const int PathOrderXCreaterThanY = 3;

    /// <summary>
    /// True if the modification history is used, so that files can be restored.
    /// </summary>
    public bool? UseHistory { get; set; }

    /// <summary>
    /// Compares two files to determine whether the order in a collection is ascending, descending or unchanged.
    /// </summary>
    public int Compare([NotNull] ModifiedFileAdapter x, [NotNull] ModifiedFileAdapter y)
    {
      if (x == null)
      {
        throw new ArgumentNullException(nameof(x));
      }

      if (y == null)
      {
        throw new ArgumentNullException(nameof(y));
      }

      // Example: x = "Config:/a" added and y = "KRC:/b" removed give x 100 + 10 + 1 = 111 and y
      // 200 + 90 + 3 = 293, so x sorts first.
      var orderXValue = this.GetLocationOrder(x) + this.GetTypeOrder(x) + this.GetPathOrder(x, y);
      var orderYValue = this.GetLocationOrder(y) + this.GetTypeOrder(y) + this.GetPathOrder(y, x);

      if (orderXValue < orderYValue)
      {
        return -1;
      }

      if (orderXValue > orderYValue)
      {
        return 1;
      }

      return 0;
    }

    public int Compare(object x, object y)
    {
      if (x == null)
      {
        throw new ArgumentNullException(nameof(x));
      }

      if (y == null)
      {
        throw new ArgumentNullException(nameof(y));
      }

      // The casts throw InvalidCastException for any other type. This overload lets the comparer
      // serve where a non-generic IComparer is needed, such as a ListCollectionView's CustomSort.
      return this.Compare((ModifiedFileAdapter)x, (ModifiedFileAdapter)y);
    }

    private int GetLocationOrder(ModifiedFileAdapter modifiedFileAdapter)
    {
      // Prefix matching ignores case, so "config:" and "CONFIG:" both rank as Config, and a path
      // with neither prefix ranks last.
      if (modifiedFileAdapter.Path.StartsWith("Config:", StringComparison.InvariantCultureIgnoreCase))
      {
        return LocationOrderConfig;
      }

      if (modifiedFileAdapter.Path.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase))
      {
        return LocationOrderKrc;
      }

      return LocationOrderOthers;
    }

    private int GetTypeOrder(ModifiedFileAdapter modifiedFileAdapter)
    {
      // A null or false UseHistory skips the three restore checks and falls through to the remove
      // flag and the modification type.
      if ((this.UseHistory != null) && (this.UseHistory == true))
      {
        // Files can be restored
        if (modifiedFileAdapter.IsRestoreAddPossible)
        {
          return TypeOrderIsRestoreAddPossible;
        }

        if (modifiedFileAdapter.IsRestoreOverwritePossible)
        {
          return TypeOrderIsRestoreOverwritePossible;
        }

        if (modifiedFileAdapter.IsRestoreManipulatePossible)
        {
          return TypeOrderIsRestoreManipulatePossible;
        }
      }

      // No restores possible. 
      if (modifiedFileAdapter.IsRestoreRemove)
      {
        return TypeOrderIsRestoreRemove;
      }

      // IsRestoreRemove is checked even without history and takes precedence over
      // ModificationType, and any type not listed in the switch gets 91.
      switch (modifiedFileAdapter.ModificationType)
      {
        case ModificationType.Add:
          return TypeOrderAdd;

        case ModificationType.Overwrite:
          return TypeOrderOverwrite;

        case ModificationType.Manipulate:
          return TypeOrderManipulate;

        case ModificationType.FileUpdate:
          return TypeOrderFileUpdate;

        case ModificationType.Remove:
          return TypeOrderRemove;
      }

      return TypeOrderUndefined;
    }

    private int GetPathOrder(ModifiedFileAdapter x, ModifiedFileAdapter y)
    {
      // Called once in each direction, so for paths a < b the first file gets 1 and the second
      // gets 3, while paths equal apart from case both get 2.
      var compare = string.Compare(x.Path, y.Path, true, CultureInfo.CurrentCulture);
      if (compare < 0)
      {
        return PathOrderXLessThanY;
      }

      if (compare == 0)
      {
        return PathOrderXEqualsY;
      }

      return PathOrderXCreaterThanY;
    }
  }
}
