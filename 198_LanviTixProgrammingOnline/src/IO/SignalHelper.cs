/*
 * Finds which signals changed, either between two signal lists matched by Index or between a bool
 * array and a list of binary outputs matched by position. With no previous list, every new value
 * is returned, so the first comparison yields the full set.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlController.Core.Signals;
using System.Linq;

namespace LanviTix.Programming.Online.IO
{
  public static class SignalHelper
  {
    public static List<Signal> CompareSignals(List<Signal> oldSignals, List<Signal> newSignals)
    {

      List<Signal> result = new List<Signal>();

      if (oldSignals == null || oldSignals.Count == 0)
      {
        result = new List<Signal>(newSignals);
        return result;
      }

      foreach (var signal in newSignals)
      {
        // Looks up the old value by the new signal's Index, so each Index must be present
        // in oldSignals.
        var signalValue = oldSignals.First(s => s.Index == signal.Index).Value;
        // Example: old {1:false, 2:true} and new {1:true, 2:true} return only signal 1.
        if (!signalValue.Equals(signal.Value))
        {
          result.Add(signal);
        }
      };

      return result;
    }
    public static IEnumerable<Signal> CompareSignals(bool[] newValuesAsBoolArray, List<Signal> binaryOutput)
    {
      if (binaryOutput == null || binaryOutput.Count == 0)
      {
        for (var i = 0; i < newValuesAsBoolArray.Length; i++)
        {
          // Indexes are 1-based, so array slot 0 becomes signal 1.
          yield return new Signal(i + 1, SignalType.BinaryOutput, newValuesAsBoolArray[i]);
        }
      }
      else
      {
        for (var i = 0; i < newValuesAsBoolArray.Length; i++)
        {
          // Compared by position, so binaryOutput needs at least as many entries as the array,
          // each holding a bool; a changed signal keeps the old Index and Type.
          if (newValuesAsBoolArray[i] != (bool)binaryOutput[i].Value)
          {
            yield return new Signal(binaryOutput[i].Index, binaryOutput[i].Type, newValuesAsBoolArray[i]);
          }
        }
      }
    }
  }
}
