/*
 * Base for one module row in an update area. It holds a notifying display name and the feature
 * rows listed beneath it.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters
{
  public abstract class UpdateModuleBaseAdapter : PropertyChangedNotifier
  {
    private string displayName;

    protected UpdateModuleBaseAdapter(string displayName)
    {
      this.displayName = displayName;
      // The feature collection is created here and its setter is private, so it is never null and
      // never replaced; only its contents change.
      UpdateFeatures = new ObservableCollection<UpdateFeatureBaseAdapter>();
    }

    public string DisplayName
    {
      get
      {
        return displayName;
      }

      set
      {
        if (displayName == value)
        {
          return;
        }

        displayName = value;
        FirePropertyChanged(() => DisplayName);
      }
    }

    [NotNull]
    public ObservableCollection<UpdateFeatureBaseAdapter> UpdateFeatures { get; private set; }
  }
}
