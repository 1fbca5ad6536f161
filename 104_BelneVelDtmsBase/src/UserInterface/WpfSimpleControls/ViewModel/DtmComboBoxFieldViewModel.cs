/*
 * Backs a combo box field of a DTM editor: holds the selected value, validates it through a
 * caller-supplied callback, and tracks whether it differs from the last applied value. Each real
 * change of Value recomputes IsValid and Modified and raises change notifications; ApplyChanges
 * makes the current value the new baseline; the IDataErrorInfo indexer reports validation errors
 * to WPF bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.WpfSimpleControls.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.WpfSimpleControls.ViewModel
{
  public class DtmComboBoxFieldViewModel : NotifyPropertyChanged, IDtmControlViewModel, IDataErrorInfo
  {
    private object currentValue;
    private bool isValid;
    private bool modified;
    private IEnumerable<object> values;
    private object oldValue;

    public IEnumerable<object> Values
    {
      get
      {
        return values;
      }

      set
      {
        values = value;
        FirePropertyChanged(() => Values);
      }
    }

    public DtmComboBoxFieldViewModel()
    {
    }

    public DtmComboBoxFieldViewModel([NotNull] Func<object, ValidationResult> validationCallback, IEnumerable<object> values, object value) : this()
    {
      if (validationCallback == null)
        throw new ArgumentNullException(nameof(validationCallback));

      // The callback is assigned before Value because the Value setter runs UpdateIsValid, which
      // calls it for a non-null value.
      ValidationCallback = validationCallback;
      Value = value;
      Values = values;
      // Setting Value ran against a null baseline and may have set Modified, so fixing the
      // baseline and clearing Modified makes the initial value count as unmodified.
      oldValue = value;
      Modified = false;
    }

    public string this[string columnName]
    {
      get
      {
        if (columnName != "Value")
          return null;

        var validationResult = ValidationCallback(Value);
        if (validationResult.IsValid)
        {
          IsValid = true;
          return null;
        }

        Error = validationResult.ErrorContent.ToString();
        IsValid = false;
        return Error;
      }
    }

    public string Error { get; set; }

    public void ApplyChanges()
    {
      oldValue = currentValue;
      Modified = false;
    }

    public bool IsValid
    {
      get
      {
        return isValid;
      }

      set
      {
        if (isValid == value)
          return;

        isValid = value;
        FirePropertyChanged(() => IsValid);
      }
    }

    public bool Modified
    {
      get
      {
        return modified;
      }

      set
      {
        if (modified == value)
          return;

        modified = value;
        FirePropertyChanged(() => Modified);
      }
    }

    public Func<object, ValidationResult> ValidationCallback { get; }

    public object Value
    {
      get
      {
        return currentValue;
      }

      set
      {
        // Returns early when the value is unchanged (both null, or Equals), so no validation or
        // notification happens.
        if (currentValue == null && value == null)
          return;

        if (currentValue != null && currentValue.Equals(value))
          return;

        currentValue = value;
        UpdateIsValid();
        // A change between null and non-null marks the field modified even when invalid; otherwise
        // it is modified only if valid and not Equal to the baseline. Example: baseline 5, a valid
        // 7 gives true, an invalid 7 gives false, back to 5 gives false.
        if ((currentValue == null && oldValue != null) || (currentValue != null && oldValue == null))
          Modified = true;
        else if (currentValue != null)
          Modified = !currentValue.Equals(oldValue) && IsValid;

        FirePropertyChanged(() => Value);
      }
    }

    private void UpdateIsValid()
    {
      try
      {
        var val = Value;
        // Null counts as invalid without calling the callback; a FormatException from the callback
        // also counts as invalid, while other exceptions propagate.
        IsValid = val != null && ValidationCallback(val).IsValid;
      }
      catch (FormatException)
      {
        IsValid = false;
      }
    }
  }
}
