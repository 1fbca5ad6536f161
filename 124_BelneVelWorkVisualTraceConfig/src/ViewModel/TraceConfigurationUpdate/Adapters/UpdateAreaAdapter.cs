/*
 * Top level of a three-level tree of update rows: an area holds modules, and each module holds
 * features. The area type is fixed at construction. The change and remove counts are notifying
 * properties that GetTriggerMessages fills after all features are added.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters
{
  /// <summary>
  /// The trigger datagrid needs this adapter to be able to display it as tree.
  /// </summary>
  public class UpdateAreaAdapter : PropertyChangedNotifier
  {
    private readonly UpdateAreaType updateAreaType;

    /// <summary>
    /// Not recomputed when UpdateModules or their features change; whoever adds rows must set both
    /// counts again.
    /// </summary>
    private int changeCount;

    private int removeCount;

    public UpdateAreaAdapter(UpdateAreaType updateAreaType)
    {
      this.updateAreaType = updateAreaType;
      // Created once and never replaced because its setter is private, so bindings can hold on to
      // this collection.
      UpdateModules = new ObservableCollection<UpdateModuleBaseAdapter>();
    }

    public int ChangeCount
    {
      get
      {
        return changeCount;
      }

      set
      {
        if (changeCount == value)
        {
          return;
        }

        changeCount = value;
        FirePropertyChanged(() => ChangeCount);
      }
    }

    public int RemoveCount
    {
      get
      {
        return removeCount;
      }

      set
      {
        if (removeCount == value)
        {
          return;
        }

        removeCount = value;
        FirePropertyChanged(() => RemoveCount);
      }
    }

    public UpdateAreaType UpdateAreaType
    {
      get
      {
        return updateAreaType;
      }
    }

    [NotNull]
    public ObservableCollection<UpdateModuleBaseAdapter> UpdateModules { get; private set; }
  }
}
