/*
 * Decides which side of a load-data merge changed by comparing two LoadDataMergeInfo values.
 * Compare settles the cases where an info is missing, then hands the Data payloads to CompareData.
 * CompareData renders both aggregates as KRL text, builds a word diff of the two texts, and
 * classifies the pair from whether each aggregate is the default value and whether the texts
 * match. Every non-Equal result from CompareData carries the diff, and Equal results carry none.
 */
using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;

namespace BelneVel.ToolBaseManagement.Merge.Compare {
  using Krl2.Contracts;

  internal class CompareLoadDataMergeInfo {
    public static AggregateCompareResult Compare(LoadDataMergeInfo info1, LoadDataMergeInfo info2) {
      // Two missing infos count as Equal. If only one is missing, the side that has data is
      // reported as modified.
      if (info1 == null) {
        if (info2 != null)
          return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.SecondModified);

        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.Equal);
      }

      if (info2 == null)
        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.FirstModified);

      // A Data value that is not an IKrlConstantAggregate becomes null through the cast, so
      // CompareData treats it the same as missing data.
      return CompareData(info1.Data as IKrlConstantAggregate, info2.Data as IKrlConstantAggregate);
    }

    private static AggregateCompareResult CompareData(IKrlConstantAggregate const1, IKrlConstantAggregate const2) {
      if (const1 == null) {
        if (const2 != null) {
          return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.SecondModified);
        }
      } else if (const2 == null) {
        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.FirstModified);
      }

      // Both branches above fall through only when both are null or both are present, so past this
      // check both constants are non-null.
      if (const1 == null && const2 == null)
        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.Equal);

      var agg1 = const1.Value;
      var agg2 = const2.Value;

      var agg1IsDefault = LoadDataMergeInfo.IsDefault(agg1);
      var agg2IsDefault = LoadDataMergeInfo.IsDefault(agg2);

      // The KRL text is computed before the default checks because the diff built from it is
      // attached to the one-sided and BothModified results.
      var krl1 = agg1.ToKrl();
      var krl2 = agg2.ToKrl();

      var diffResult = new WordDiffer().CreateDifferences(krl1, krl2, false, WordDiffer.WordSeparators);

      // Default values win over text. Two defaults are Equal even if their KRL differs, and a
      // default on one side marks the other side as modified.
      if (agg1IsDefault) {
        if (agg2IsDefault) {
          return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.Equal);
        }

        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.SecondModified, diffResult);
      }

      if (agg2IsDefault) {
        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.FirstModified, diffResult);
      }

      // Only when neither side is default does a text difference count as BothModified. Identical
      // text falls through to Equal.
      if (!string.Equals(krl1, krl2)) {
        return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.BothModified, diffResult);
      }
      
      return new AggregateCompareResult(AggregateCompareResult.AggregateCompareModificationResult.Equal);
    }
  }
}
