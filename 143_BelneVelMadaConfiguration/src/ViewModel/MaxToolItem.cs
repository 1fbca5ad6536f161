/*
 * Binds one numeric field of a MaxTool, chosen by name, as an editable item with its own dirty
 * state. GetValue and SetValue map the name to the field. SetValue parses the input, writes the
 * field into the parameter's value, and assigns that value back to the owning
 * MaxToolParameterViewModel before notifying Value and IsDirty. ResetDirtyState records the
 * current value as the baseline for IsDirty.
 */
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class MaxToolItem : NotifyPropertyChanged
  {
    #region fields

    private readonly MaxToolParameterViewModel maxToolParameterViewModel;

    private readonly string name;

    private double originalValue;

    #endregion fields

    #region constructors and destructor

    public MaxToolItem(MaxToolParameterViewModel maxToolParameterViewModel, string name)
    {
      this.maxToolParameterViewModel = maxToolParameterViewModel;
      this.name = name;
      // Reads the field at once, so a name that is not one of the six handled fields throws
      // InvalidDataException here.
      this.ResetDirtyState();
    }

    #endregion constructors and destructor

    #region properties

    /// <summary>
    /// The value is compared with DoubleUtil.AreClose against the baseline from the last
    /// ResetDirtyState, not with ==.
    /// </summary>
    public bool IsDirty => !DoubleUtil.AreClose(this.Value, this.originalValue);


    public string Name => this.name;

    public double Value
    {
      get { return this.GetValue(); }
      set { this.SetValue(value); }
    }

    #endregion properties

    #region methods

    public void ResetDirtyState()
    {
      this.originalValue = this.GetValue();
    }

    private double GetValue()
    {
      // The case labels are nameof the MaxTool properties, so they match the names passed in by
      // MaxToolParameterViewModel.
      switch (this.name)
      {
        case nameof(this.maxToolParameterViewModel.Value.LoadCmR):
          return this.maxToolParameterViewModel.Value.LoadCmR;

        case nameof(this.maxToolParameterViewModel.Value.LoadCmZ):
          return this.maxToolParameterViewModel.Value.LoadCmZ;

        case nameof(this.maxToolParameterViewModel.Value.LoadJ):
          return this.maxToolParameterViewModel.Value.LoadJ;

        case nameof(this.maxToolParameterViewModel.Value.LoadM):
          return this.maxToolParameterViewModel.Value.LoadM;

        case nameof(this.maxToolParameterViewModel.Value.ToolR):
          return this.maxToolParameterViewModel.Value.ToolR;

        case nameof(this.maxToolParameterViewModel.Value.ToolZ):
          return this.maxToolParameterViewModel.Value.ToolZ;

        default:
          throw new System.IO.InvalidDataException("Name must be SpinAxis, SpinBeta, SpinRadG, SpinRadH or SpinSg");
      }
    }

    private void SetValue(object value)
    {
      double floatValue;

      // The parameter's value is read once, changed below, and assigned back to the parameter view
      // model at the end.
      var maxToolValue = this.maxToolParameterViewModel.Value;

      switch (this.name)
      {
        case nameof(this.maxToolParameterViewModel.Value.LoadCmR):
          // The input is turned into text and parsed with the current culture. If parsing fails,
          // the field keeps its value, but the code still reaches the write-back and the Value and
          // IsDirty notifications.
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          // An equal value returns early with no write-back and no notifications. LoadCmR is
          // compared with ==, while the other fields use DoubleUtil.AreClose.
          if (maxToolValue.LoadCmR == floatValue)
          {
            return;
          }
          maxToolValue.LoadCmR = floatValue;
          break;

        case nameof(this.maxToolParameterViewModel.Value.LoadCmZ):
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          if (DoubleUtil.AreClose(maxToolValue.LoadCmZ, floatValue))
          {
            return;
          }
          maxToolValue.LoadCmZ = floatValue;
          break;

        case nameof(this.maxToolParameterViewModel.Value.LoadJ):
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          if (DoubleUtil.AreClose(maxToolValue.LoadJ, floatValue))
          {
            return;
          }
          maxToolValue.LoadJ = floatValue;
          break;

        case nameof(this.maxToolParameterViewModel.Value.LoadM):
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          if (DoubleUtil.AreClose(maxToolValue.LoadM, floatValue))
          {
            return;
          }
          maxToolValue.LoadM = floatValue;
          break;

        case nameof(this.maxToolParameterViewModel.Value.ToolR):
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          if (DoubleUtil.AreClose(maxToolValue.ToolR, floatValue))
          {
            return;
          }
          maxToolValue.ToolR = floatValue;
          break;

        case nameof(this.maxToolParameterViewModel.Value.ToolZ):
          if (!double.TryParse(value.ToString(), out floatValue))
          {
            break;
          }
          if (DoubleUtil.AreClose(maxToolValue.ToolZ, floatValue))
          {
            return;
          }
          maxToolValue.ToolZ = floatValue;
          break;
      }

      // Assigning the value back is how the owning parameter view model receives the edited field.
      this.maxToolParameterViewModel.Value = maxToolValue;

      FirePropertyChanged(() => Value);
      FirePropertyChanged(() => IsDirty);
    }

    #endregion methods
  }
}
