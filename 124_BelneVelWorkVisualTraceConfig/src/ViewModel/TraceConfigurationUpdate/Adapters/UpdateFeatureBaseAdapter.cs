/*
 * Base for one feature row in an update area. It holds a notifying display name, a reason text and
 * an update instruction type, all settable after construction.
 */
using System.Linq.Expressions;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.DataContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters
{
  public abstract class UpdateFeatureBaseAdapter : PropertyChangedNotifier
  {
    private string displayName;

    private string reason;

    private UpdateInstructionType updateInstructionType;

    /// <summary>
    /// Writes the fields directly, so construction raises no change notifications.
    /// </summary>
    protected UpdateFeatureBaseAdapter(string displayName, UpdateInstructionType updateInstructionType)
    {
      this.displayName = displayName;
      this.updateInstructionType = updateInstructionType;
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

    public string Reason
    {
      get { return reason; }
      // Unlike the other setters, Reason raises a change notification even when the new value
      // equals the old one.
      set
      {
        reason = value;
        FirePropertyChanged(() => Reason);
      }
    }

    public UpdateInstructionType UpdateInstructionType
    {
      get
      {
        return updateInstructionType;
      }

      set
      {
        // Enum values are compared, so setting the same instruction type again raises nothing.
        if (updateInstructionType == value)
        {
          return;
        }

        updateInstructionType = value;
        FirePropertyChanged(() => UpdateInstructionType);
      }
    }
  }
}
