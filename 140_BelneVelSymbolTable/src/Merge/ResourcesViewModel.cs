/*
 * Holds one row of the symbol table merge comparison: the source and target resource lists, their
 * display names, details and hint text, the merge action and whether the row is selected. Only
 * SourceSelected raises a change notification; the other setters raise none, so values must be set
 * before the row is shown. Hint packs MergeAllowed and any SourceHint into a MergeStatus for the
 * merge UI.
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.SymbolTable.Merge
{
  public class ResourcesViewModel : NotifyPropertyChanged
  {
    public ResourcesViewModel()
    {
      // Rows start out mergeable; the manager turns this off for added rows, deleted rows and the
      // IO-count row.
      MergeAllowed = true;
    }

    public bool HintVisible
    {
      get { return !string.IsNullOrEmpty(SourceHint); }
    }

    public MergeStatus Hint
    {
      get
      {
        var mergeStatus = new MergeStatus
        {
          IsEnabled = MergeAllowed,
        };
        // The notification is set only when a hint text exists, so rows without one carry just the
        // enabled state.
        if (HintVisible)
        {
          mergeStatus.Notification = SourceHint;
          mergeStatus.NotificationType = NotificationType.Information;
        }
        return mergeStatus;
      }
    }

    public bool IoCountDifferent { get; set; }

    public MergeAction MergeAction { get; set; }

    public bool MergeAllowed { get; set; }

    public string SourceDetails { get; set; }

    public bool SourceDetailsVisible
    {
      get { return !string.IsNullOrEmpty(SourceDetails); }
    }

    public string SourceDisplayName { get; set; }

    public string SourceHint { get; set; }

    public IResourceListDescription SourceResource { get; set; }

    private bool sourceSelected;

    public bool SourceSelected
    {
      get { return sourceSelected; }
      set
      {
        // Returning on an equal value avoids redundant notifications when SelectSource or
        // SelectTarget sets many rows at once.
        if (sourceSelected == value) { return; }

        sourceSelected = value;
        FirePropertyChanged(() => SourceSelected);
      }
    }

    public string TargetDetails { get; set; }

    public bool TargetDetailsVisible
    {
      get { return !string.IsNullOrEmpty(TargetDetails); }
    }

    public string TargetDisplayName { get; set; }

    public IResourceListDescription TargetResource { get; set; }
  }
}
