/*
 * Extension helpers for fieldbus signals: skipping and taking runs of signals by bit length,
 * reading KRC indexes and IN/OUT direction from names, naming signal maps, and replacing a list
 * entry matched by display name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;

namespace LanviTix.FieldBus.Extensions
{
  public static class SignalExtension
  {
    public static IEnumerable<ISignal> SkipSignals(this IEnumerable<ISignal> signals, int skipCount)
    {
      if (0 == skipCount)
        return signals;

      // Sums bit lengths while counting signals; once the running sum reaches skipCount, the
      // counted signals are skipped. Example with lengths 8, 8, 8 and skipCount 12: the first sum
      // is 8, still below 12; the second is 16, so two signals are skipped. If the sum never
      // reaches skipCount, the whole list is returned.
      var skipped = 0;
      uint currentBitLength = 0;
      var signalList = signals as ISignal[] ?? signals.ToArray();
      foreach (var signal in signalList)
      {
        currentBitLength += signal.Type.BitLength;
        skipped += 1;
        if (currentBitLength < skipCount)
          continue;

        return signalList.Skip(skipped);
      }

      return signalList;
    }

    public static IEnumerable<ISignal> TakeSignals(this IEnumerable<ISignal> signals, IDataType fdtSignalDataType,
      IDataType simTechPacketDataType)
    {
      var signalList = signals.ToList();

      // A grouped first signal whose type equals the FDT data type is returned alone; otherwise as
      // many signals as the packet type has bits are taken when none of them is grouped, and null
      // is returned when any is.
      if (signalList.FirstOrDefault().IsGrouped && signalList.FirstOrDefault().Type.Equals(fdtSignalDataType))
        return signalList.Take(1);

      if (signalList.Take((int) simTechPacketDataType.BitLength).All(x => !x.IsGrouped))
        return signalList.Take((int) simTechPacketDataType.BitLength);

      return null;
    }

    public static int GetKrcIndex(this ISignal signal)
    {
      var result = -1;
      // All non-digit characters are removed and the rest is parsed, so a KRC signal whose name
      // holds one number yields that number; non-KRC signals and names without digits give -1.
      return signal.IsKrcSignal && int.TryParse(Regex.Replace(signal.OriginalName, @"[^\d]", ""), out result)
        ? result
        : -1;
    }

    public static bool GetKrcIndexFromString(this string signalName, out int krcIndex)
    {
      krcIndex = -1;
      // Matches the shortest text between the first pair of square brackets, so a name containing
      // [12] gives 12.
      const string pattern = @"(?<=\[).+?(?=\])";
      var match = Regex.Match(signalName, pattern);
      var result = 0;
      if (!int.TryParse(match.Value, out result))
        return false;

      krcIndex = result;
      return true;
    }

    public static NodeType GetNodeTypeFromString(this string signalName)
    {
      // Regex: word IN or OUT
      if (Regex.Match(signalName, @"\bIN\b").Success)
        return NodeType.Krc_Input_Digital;

      if (Regex.Match(signalName, @"\bOUT\b").Success)
        return NodeType.Krc_Output_Digital;

      throw new System.NotSupportedException("'IN' or 'OUT' expected, but found: " + signalName);
    }

    public static string GetSignalMapName(this ISignal signal)
    {
      if (signal.NodeType == NodeType.Krc_Output_Digital)
        return "Outputs";
      if (signal.NodeType == NodeType.Krc_Input_Digital)
        return "Inputs";
      return signal is ISimComponentSignal simSignal ? simSignal.SignalMap?.Name : null;
    }

    public static bool IsBitLengthEqual(this ISignal signalA, ISignal signalB)
    {
      // True only when both signals are exactly one bit long.
      return signalA.Type.BitLength == 1 && signalB.Type.BitLength == 1;
    }

    public static bool IsSignalAnalog(this ISignal signal)
    {
      return signal.SignalType == SignalType.Analog;
    }

    public static void ReplaceSignal(this List<ISignal> list, ISignal oldItem, ISignal newItem)
    {
      var indexOfOldItem = list.FindIndex(x => x.DisplayName == oldItem.DisplayName);

      if (-1 == indexOfOldItem)
        return;

      list[indexOfOldItem] = newItem;
    }
  }
}
