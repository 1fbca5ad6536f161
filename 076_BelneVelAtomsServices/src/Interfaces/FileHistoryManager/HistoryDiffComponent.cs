/*
 * Compares two lists of text lines position by position and merges two such position-keyed diff
 * sets. DiffArrays drops null or empty lines, then maps each zero-based position where the lists
 * disagree, plus a tail of the longer list, to a line. CompareDiffSets keeps the positions whose
 * lines differ between two of those maps.
 */
namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  #region Using Directives

  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;

  #endregion

  public class HistoryDiffComponent
  {
    #region Public Methods and Operators

    public static void Deinst()
    {
    }

    public static IDictionary<int, string> DiffArrays(IList<string> original, IList<string> other)
    {
      // Blank lines are filtered out before indexing, so positions count only non-empty lines; in
      // ["a", "", "b"], "b" sits at position 1.
      var shorterLines = original.Where(str => !string.IsNullOrEmpty(str)).ToArray();
      var longerLines = other.Where(str => !string.IsNullOrEmpty(str)).ToArray();

      var diffs = new Dictionary<int, string>();
      var indexToOmit = 0;

      // Only positions present in both lists are compared here, and a mismatch stores the line
      // from original.
      for (; indexToOmit < shorterLines.Length; indexToOmit++)
      {
        if (indexToOmit >= longerLines.Length)
        {
          continue;
        }

        if (shorterLines[indexToOmit] != longerLines[indexToOmit])
        {
          diffs.Add(indexToOmit, shorterLines[indexToOmit]);
        }
        else
        {
          continue;
        }
      }

      if (shorterLines.Length > longerLines.Length)
      {
        // The tail starts one position before the end of the other, shorter list.
        // With 3 lines against 5, the tail covers positions 2, 3 and 4.
        indexToOmit = longerLines.Length > 0 ? longerLines.Length - 1 : 0;
        for (var i = indexToOmit; i < shorterLines.Length; i++)
        {
          if (!diffs.ContainsKey(i))
          {
            diffs.Add(i, shorterLines[i]);
          }
        }
      }
      else if (longerLines.Length > shorterLines.Length)
      {
        // After the loop, indexToOmit equals the filtered original's length, so the tail starts
        // one before it. Original [a,b,c] against other [a,x,c,d,e] gives 1:b from the loop, then
        // 2:c, 3:d and 4:e from other.
        indexToOmit = indexToOmit > 0 ? indexToOmit - 1 : 0;
        for (var i = indexToOmit; i < longerLines.Length; i++)
        {
          if (!diffs.ContainsKey(i))
          {
            diffs.Add(i, longerLines[i]);
          }
        }
      }

      return diffs;
    }

    public static IDictionary<int, string> CompareDiffSets(IDictionary<int, string> diffsLeft, IDictionary<int, string> diffsRight, bool assignChangesFromSource)
    {
      var result = new Dictionary<int, string>();

      // The left set is walked first, so for a key in both sets the first loop decides the value
      // and the second loop skips that key.
      foreach (var diff in diffsLeft)
      {
        if (!diffsRight.ContainsKey(diff.Key) || (diffsRight.ContainsKey(diff.Key) && diffsRight[diff.Key] != diff.Value))
        {
          if (!result.ContainsKey(diff.Key))
          {
            if (assignChangesFromSource)
            {
              result.Add(diff.Key, diff.Value);
            }
            else
            {
              // Without assignChangesFromSource the value is taken from the opposite set, so keys
              // found in only one set are left out.
              if (diffsRight.ContainsKey(diff.Key))
              {
                result.Add(diff.Key, diffsRight[diff.Key]);
              }
            }
          }
        }
      }

      foreach (var diff in diffsRight)
      {
        if (!diffsLeft.ContainsKey(diff.Key) || (diffsLeft.ContainsKey(diff.Key) && diffsLeft[diff.Key] != diff.Value))
        {
          if (!result.ContainsKey(diff.Key))
          {
            if (assignChangesFromSource)
            {
              result.Add(diff.Key, diff.Value);
            }
            else
            {
              if (diffsLeft.ContainsKey(diff.Key))
              {
                result.Add(diff.Key, diffsLeft[diff.Key]);
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The install.
    /// </summary>
    /// <param name="input">
    /// The input.
    /// </param>
    public static void Install(string input, string installManipulated)
    {
    }

    #endregion
  }
}
