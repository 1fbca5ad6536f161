/*
 * Checks whether two configs carry the same distributed-clock settings and, if they do not,
 * schedules the source settings for transfer. The constructor captures two views of each side: the
 * user-defined bus clock objects, which Execute compares, and the toolkit clock interfaces, which
 * feed the detailed listing. On a mismatch, Execute registers a DistributedClockTransfer of the
 * source clock with the shared pipeline and returns false. GetDetailChanges reports op-mode flag
 * differences first, then differences in sync unit 0 and sync unit 1, each with the target value
 * before the source value.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
  internal class DistributedClockComparer : IDetailedComparison<bool>
  {
    private readonly Func<bool> compareDc;

    private readonly Func<IEnumerable<IDifferenceInformation>> compareDetailDc;

    private readonly IPipeline<IEtherCatConfig> transferPipe;

    private readonly DistributedClock sourceDistributedClock;

    private readonly IDistributedClock sourceDc;

    private readonly IDistributedClock targetDc;

    /// <summary>
    /// Cycle and shift times closer than this count as equal: 1.00005 against 1.0 gives no entry,
    /// while 1.0002 against 1.0 does.
    /// </summary>
    private readonly double compareTollerance = 0.0001;

    public DistributedClockComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
    {
      // The null-conditional leaves a side null when it has no toolkit config, and the detail
      // comparison then returns an empty list.
      this.sourceDc = source.ToolkitConfig?.GetDistributedClock();
      this.targetDc = target.ToolkitConfig?.GetDistributedClock();
      this.sourceDistributedClock = source.EtherCatUserDefinedBus.DistributedClock;
      // The target bus clock is kept only inside the comparison closure, because only the source
      // clock is needed for a transfer.
      DistributedClock targetDistributedClock = target.EtherCatUserDefinedBus.DistributedClock;
      this.transferPipe = transferPipeline;
      this.compareDc = () =>
          this.sourceDistributedClock == targetDistributedClock;
      this.compareDetailDc = this.GetDetailComparison;
    }

    public IEnumerable<IDifferenceInformation> GetDetailChanges()
    {
      return this.compareDetailDc();
    }

    public bool Execute(bool input)
    {
      if (this.compareDc())
        return input;

      // Each call that finds a mismatch registers another transfer, so repeated Execute calls
      // queue repeated transfers.
      this.transferPipe.Register(new DistributedClockTransfer(this.sourceDistributedClock));
      return false;
    }

    public string Description
    {
      get
      {
        // Without a target toolkit clock, the category is an empty string.
        if (this.targetDc == null)
          return string.Empty;
        return this.targetDc.GetLocalizedCategory();
      }
    }

    private IEnumerable<IDifferenceInformation> GetDetailComparison()
    {
      var differences = new List<IDifferenceInformation>();

      // If either toolkit clock is missing, no details are listed, even when Execute reports a
      // mismatch from the bus clocks.
      if (this.sourceDc == null || this.targetDc == null)
        return differences;

      var targetOpMode = this.targetDc.OpMode;
      var sourceOpMode = this.sourceDc.OpMode;

      if (targetOpMode.UseSyncUnits != sourceOpMode.UseSyncUnits)
      {
        string syncunitsDescription = targetOpMode.GetLocalizedName(nameof(targetOpMode.UseSyncUnits));
        differences.Add(new DifferenceInformation($"{syncunitsDescription}:", targetOpMode.UseSyncUnits, sourceOpMode.UseSyncUnits));
      }

      if (targetOpMode.Latch0Enabled != sourceOpMode.Latch0Enabled)
      {
        string description = targetOpMode.GetLocalizedName(nameof(targetOpMode.Latch0Enabled));
        differences.Add(new DifferenceInformation($"{description}:", targetOpMode.Latch0Enabled, sourceOpMode.Latch0Enabled));
      }

      if (targetOpMode.Latch1Enabled != sourceOpMode.Latch1Enabled)
      {
        string description = targetOpMode.GetLocalizedName(nameof(targetOpMode.Latch1Enabled));
        differences.Add(new DifferenceInformation($"{description}:", targetOpMode.Latch1Enabled, sourceOpMode.Latch1Enabled));
      }

      // Sync unit 0 is compared before sync unit 1, which keeps the entry order stable.
      differences.AddRange(this.GetSyncUnitDifferences(targetOpMode.SyncUnit0, sourceOpMode.SyncUnit0));
      var sourceSyncUnit1 = this.sourceDc.OpMode.SyncUnit1;
      var targetSyncUnit1 = this.targetDc.OpMode.SyncUnit1;
      differences.AddRange(this.GetSyncUnitDifferences(targetSyncUnit1,sourceSyncUnit1));
      return differences;
    }

    private IList<IDifferenceInformation> GetSyncUnitDifferences(IDistributedClockSyncUnit targetUnit,IDistributedClockSyncUnit sourceUnit)
    {
      var differences = new List<IDifferenceInformation>();

      // Times are compared with a tolerance rather than exact equality, so tiny floating-point
      // deviations do not produce entries.
      if (Math.Abs(targetUnit.CycleTime - sourceUnit.CycleTime) > this.compareTollerance)
      {
        var description = targetUnit.GetLocalizedName(nameof(targetUnit.CycleTime));
        differences
          .Add(new DifferenceInformation($"{description}:", targetUnit.CycleTime, sourceUnit.CycleTime));
      }

      if (Math.Abs(targetUnit.ShiftTime - sourceUnit.ShiftTime) > this.compareTollerance)
      {
        var description = targetUnit.GetLocalizedName(nameof(targetUnit.ShiftTime));
        differences
          .Add(new DifferenceInformation($"{description}:", targetUnit.ShiftTime, sourceUnit.ShiftTime));
      }
      // The enabled flags are compared exactly, with no tolerance.
      if (targetUnit.Enabled != sourceUnit.Enabled)
      {
        var description = targetUnit.GetLocalizedName(nameof(targetUnit.Enabled));
        differences
          .Add(new DifferenceInformation($"{description}:", targetUnit.Enabled, sourceUnit.Enabled));
      }
      return differences;
    }
  }
}
