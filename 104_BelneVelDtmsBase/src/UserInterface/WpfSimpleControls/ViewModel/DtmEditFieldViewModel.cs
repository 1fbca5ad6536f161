/*
 * Backs a text edit field of a DTM editor: a string value validated by a caller-supplied callback,
 * a baseline for change tracking that ApplyChanges moves to the current value, and an
 * IDataErrorInfo indexer that reports errors to WPF bindings.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.WpfSimpleControls.Interfaces;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.WpfSimpleControls.ViewModel
{
  public class DtmEditFieldViewModel : NotifyPropertyChanged, IDtmControlViewModel, IDataErrorInfo
  {
    private string currentValue;
    private bool isValid;
    private bool modified;
    private string oldValue;

    public DtmEditFieldViewModel()
    {
    }

    public DtmEditFieldViewModel([NotNull] Func<string, ValidationResult> validationCallback, string value) : this()
    {
      if (validationCallback == null)
        throw new ArgumentNullException(nameof(validationCallback));

      ValidationCallback = validationCallback;
      Value = value;
      oldValue = value;
      Modified = false;
    }

    public string this[string columnName]
    {
      get
      {
        if (columnName != "Value")
          return null;

        // Unlike UpdateIsValid, this passes Value to the callback even when it is null.
        var validationResult = ValidationCallback(Value);
        if (validationResult.IsValid)
        {
          IsValid = true;
          return null;
        }

        var errorCondition = validationResult.ErrorContent;
        Error = errorCondition.ToString();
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

    public Func<string, ValidationResult> ValidationCallback { get; }

    public string Value
    {
      get
      {
        return currentValue;
      }

      set
      {
        // String == compares contents, so assigning equal text does nothing: no validation and no
        // notification.
        if (currentValue == value)
          return;

        currentValue = value;
        UpdateIsValid();
        // Modified needs both a difference from the baseline and a valid value; since
        // UpdateIsValid treats null as invalid, setting null never marks the field modified.
        // Example: baseline "10", a valid "12" gives true, an invalid "abc" gives false.
        Modified = currentValue != oldValue && IsValid;
        FirePropertyChanged(() => Value);
      }
    }

    private void UpdateIsValid()
    {
      try
      {
        var val = Value;
        IsValid = val != null && ValidationCallback(val).IsValid;
      }
      catch (FormatException)
      {
        IsValid = false;
      }
    }
  }
}
