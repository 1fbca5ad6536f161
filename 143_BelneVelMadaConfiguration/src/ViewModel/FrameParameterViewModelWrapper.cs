/*
 * Shows an existing FrameParameterViewModel under its own variable name, display name, description
 * and group. Value, frame items, validity, dirtiness and every editing operation are delegated to
 * that shared original. The constructor subscribes to the original's IsDirtyChanged and
 * PropertyChanged and re-raises both from the wrapper, and Dispose removes these subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public sealed class FrameParameterViewModelWrapper : PropertyViewModel, IFrameParameterViewModel, INotifyPropertyChanged, IDisposable
  {
    public FrameParameterViewModelWrapper(FrameParameterViewModel original, string variableName, string name, string description, string groupName, Func<string, string> resolveResource)
      : base(original.PropertyOwner, original.PropertyName, original.ServiceProvider, resolveResource, original.ParameterLockCondition)
    {
      Original = original;
      VariableName = variableName;
      Name = name;
      Description = description;
      GroupKey = groupName;
      // Both subscriptions stay in place until Dispose.
      Original.IsDirtyChanged += OnIsDirtyChanged;
      Original.PropertyChanged += OnPropertyChanged;
    }

    public void Dispose()
    {
      Original.IsDirtyChanged -= OnIsDirtyChanged;
      Original.PropertyChanged -= OnPropertyChanged;
    }

    #region IFrameParameterViewModel

    public IList<FrameItem> FrameItems { get { return Original.FrameItems; } }
    public Frame Value
    {
      get { return Original.Value; }
      set { Original.Value = value; }
    }

    #endregion

    #region PropertyViewModel

    public override bool IsValid { get { return Original.IsValid; } }
    public override bool IsVisible { get { return Original.IsVisible; } }
    public override bool IsWritable { get { return Original.IsWritable; } }
    public override string Error { get { return Original.Error; } }
    public override bool IsDirty { get { return Original.IsDirty; } }

    #endregion

    #region Production code properties

    /// <summary>
    /// Robot rotation is not offered here: the flag is false and all three rotation commands are
    /// null.
    /// </summary>
    public bool IsRobotRotaionAvailable { get { return false; } }
    public ICommand RotateMaschineToCeiling { get { return null; } }
    public ICommand RotateMaschineToFloor { get { return null; } }
    public ICommand RotateMaschineToWall { get { return null; } }

    public string StringValue
    {
      // Doubled braces produce literal braces. For example, X=1, Y=2, Z=3, A=0, B=0, C=90 gives "{
      // X = 1, Y = 2, Z = 3, A = 0, B = 0, C = 90 }", with numbers formatted for the current
      // culture.
      get { return string.Format("{{ X = {0}, Y = {1}, Z = {2}, A = {3}, B = {4}, C = {5} }}", Value.X, Value.Y, Value.Z, Value.A, Value.B, Value.C); }
    }

    public FrameParameterViewModel Original { get; }
    public string VariableName { get; }

    #endregion

    #region PropertyViewModel overrides

    public override void UndoChanges()
    {
      Original.UndoChanges();
    }

    public override void Validate(bool informAllContextMembers)
    {
      Original.Validate(informAllContextMembers);
    }

    public override void UpdateCultureDependentValues()
    {
      Original.UpdateCultureDependentValues();
    }

    public override object GetValue()
    {
      return Original.GetValue();
    }

    public override void Save()
    {
      // Saving through the wrapper saves the shared original, which every wrapper around that
      // original reflects.
      Original.Save();
    }

    #endregion

    private void OnIsDirtyChanged(object sender, EventArgs eventArgs)
    {
      RaiseIsDirtyChanged();
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The property name is forwarded unchanged, so bindings to the wrapper update whenever the
      // original announces that name.
      FirePropertyChanged(e.PropertyName);
    }
  }
}
