/*
 * Builds the "Smoothing" category of property editors for a path statement and runs path smoothing
 * from a button. Each setting (lock axis, interpolation, smooth orientation, smooth external axis,
 * reference) is read from a hidden, persisted dynamic property on the statement when one exists,
 * and otherwise from a field default. The change handlers write each edit back to the statement
 * through GetOrCreateProperty. The button resolves an IPathSmoothAction, maps the cached fields
 * onto its flags and reports the outcome through IMessageService. The orientation and
 * external-axis handlers keep at least one of those two options switched on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Caliburn.Micro;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Resources = UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider
{
  public class SmoothingPropertyProvider : IPropertyProvider, INotifyPropertyCollectionChanged
  {
    private static readonly string categoryName = "Smoothing";

    /// <summary>
    /// These names are the keys of the dynamic properties on the statement, used both to read
    /// stored values and to create them on first edit.
    /// </summary>
    private static readonly string interpolationPropertyName = "SmoothingInterpolation";
    private static readonly string lockAxisPropertyName = "SmoothingLockAxis";
    private static readonly string referencePropertyName = "SmoothingReference";
    private static readonly string smoothExternalAxisPropertyName = "SmoothingSmoothExternalAxis";
    private static readonly string smoothOrientationPropertyName = "SmoothingSmoothOrientation";
    private readonly ILandaliaPathStatement _landaliaPathStatement;
    /// <summary>
    /// These cached values are what InvokeSmoothAction uses. They start from these defaults and are
    /// refreshed whenever GetProperties finds a stored property: interpolation 0 (Travel), lock
    /// axis 4 (Approach Axis), reference 0 (World), external axis off and orientation on.
    /// </summary>
    private int interpolation;
    private int lockAxis = 4;
    private int reference;
    private bool smoothExternalAxis;
    private bool smoothOrientation = true;

    public SmoothingPropertyProvider(ILandaliaPathStatement landaliaPathStatement)
    {
      this._landaliaPathStatement = landaliaPathStatement;
    }

    /// <summary>
    /// Each section first reads the statement's stored value into its field and then yields an
    /// editor for it. The casts need the stored value to be a boxed int or bool, and any other type
    /// throws InvalidCastException during enumeration.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // Value 4 is not itself an axis. GetValueForLockAxis turns it into 1, 2 or 3 from the
      // statement's approach axis when smoothing runs.
      IList<AllowedValue> axisAllowedValues = new List<AllowedValue>
      {
        new AllowedValue(0, "None"),
        new AllowedValue(1, "X"),
        new AllowedValue(2, "Y"),
        new AllowedValue(3, "Z"),
        new AllowedValue(4, "Approach Axis"),
      };

      var lockAxisProperty = this._landaliaPathStatement.GetProperty(lockAxisPropertyName);
      if (lockAxisProperty != null)
      {
        this.lockAxis = (int) lockAxisProperty.Value;
      }

      yield return PropertySetup.For<int>(Resources.SmoothingLockAxis)
        .WithValue(lockAxis)
        .WithDisplayName(Resources.SmoothingLockAxis)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .SetAllowedValues(axisAllowedValues)
        .OnPropertyValueChanged(LockAxisChanged);

      // The indices match the checks in InvokeSmoothAction: 0 sets InterpolateTravel, 1 sets
      // InterpolateTravelClosest and 2 sets InterpolateEuclidian.
      IList<AllowedValue> interpolationAllowedValues = new List<AllowedValue>
      {
        new AllowedValue(0, "Travel"),
        new AllowedValue(1, "Travel All"),
        new AllowedValue(2, "Euclidian"),
      };

      var interpolationProperty = this._landaliaPathStatement.GetProperty(interpolationPropertyName);
      if (interpolationProperty != null)
      {
        this.interpolation = (int) interpolationProperty.Value;
      }

      yield return PropertySetup.For<int>(Resources.SmoothingInterpolation)
        .WithValue(interpolation)
        .WithDisplayName(Resources.SmoothingInterpolation)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .SetAllowedValues(interpolationAllowedValues)
        .OnPropertyValueChanged(InterpolationChanged);

      var smoothOrientationProperty = this._landaliaPathStatement.GetProperty(smoothOrientationPropertyName);
      if (smoothOrientationProperty != null)
      {
        this.smoothOrientation = (bool) smoothOrientationProperty.Value;
      }

      yield return PropertySetup.For<bool>(Resources.SmoothingSmoothOrientation)
        .WithValue(smoothOrientation)
        .WithDisplayName(Resources.SmoothingSmoothOrientation)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .OnPropertyValueChanged(SmoothOrientationChanged);

      var smoothExternalAxisProperty = this._landaliaPathStatement.GetProperty(smoothExternalAxisPropertyName);
      if (smoothExternalAxisProperty != null)
      {
        this.smoothExternalAxis = (bool) smoothExternalAxisProperty.Value;
      }

      yield return PropertySetup.For<bool>(Resources.SmoothingExternalAxis)
        .WithValue(smoothExternalAxis)
        .WithDisplayName(Resources.SmoothingExternalAxis)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .OnPropertyValueChanged(SmoothExternalAxisChanged);

      var referenceProperty = this._landaliaPathStatement.GetProperty(referencePropertyName);
      if (referenceProperty != null)
      {
        this.reference = (int) referenceProperty.Value;
      }

      // Only 0 (World) makes InvokeSmoothAction smooth in world space, and every other value turns
      // that flag off.
      IList<AllowedValue> referenceAllowedValues = new List<AllowedValue>
      {
        new AllowedValue(0, "World"),
        new AllowedValue(1, "Node"),
      };

      yield return PropertySetup.For<int>(Resources.SmoothingReference)
        .WithValue(reference)
        .WithDisplayName(Resources.SmoothingReference)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .SetAllowedValues(referenceAllowedValues)
        .OnPropertyValueChanged(this.ReferenceChanged);

      // This entry holds no value. Clicking it runs the smoothing with the field values as they
      // stand at that moment.
      yield return PropertySetup.For<string>(Resources.SmoothingButton)
        .WithCategory(SmoothingPropertyProvider.categoryName)
        .UseButton(() => InvokeSmoothAction())
        .WithDisplayName(Resources.SmoothingButton);
    }

    public event EventHandler PropertyCollectionChanged;

    /// <summary>
    /// Returns the existing property, or else creates a dynamic one that is persistent, so it is
    /// saved with the statement, and not visible.
    /// </summary>
    private IProperty GetOrCreateProperty(string propertyName, Type propertyType)
    {
      var property = this._landaliaPathStatement.GetProperty(propertyName);
      if (property == null)
      {
        property = this._landaliaPathStatement.CreateProperty(propertyType, PropertyConstraintType.Dynamic, propertyName);
        property.IsPersistent = true;
        property.IsVisible = false;
      }

      return property;
    }

    /// <summary>
    /// Values other than 4 pass through unchanged. For 4, the approach axis decides: X or X180
    /// gives 1, Y or Y180 gives 2, and Z or Z180 gives 3. For example, lock axis 4 with
    /// AxisOYtool180 yields 2. Any other approach axis throws NotSupportedException, which stops
    /// InvokeSmoothAction before anything is applied.
    /// </summary>
    private int GetValueForLockAxis(int lockAxis)
    {
      if (lockAxis != 4)
      {
        return lockAxis;
      }

      switch (this._landaliaPathStatement.ApproachAxis)
      {
        case ToolDirection.AxisOXtool:
        case ToolDirection.AxisOXtool180:
          return 1;


        case ToolDirection.AxisOYtool:
        case ToolDirection.AxisOYtool180:
          return 2;


        case ToolDirection.AxisOZtool:
        case ToolDirection.AxisOZtool180:
          return 3;
      }

      throw new NotSupportedException(this._landaliaPathStatement.ApproachAxis + " was not expected in enum " +
                                      nameof(ToolDirection));
    }

    /// <summary>
    /// Each change handler updates the cached field first and then persists it, so the next click
    /// uses the new value even before GetProperties runs again.
    /// </summary>
    private void InterpolationChanged(object value)
    {
      this.interpolation = (int) value;
      this.GetOrCreateProperty(interpolationPropertyName, typeof(int)).Value = this.interpolation;
    }

    private void InvokeSmoothAction()
    {
      var pathSmoothAction = IoC.Get<IPathSmoothAction>();
      var jogMode = IoC.Get<IJogViewModel>();
      // The target stays null if no jog view model is resolved or if its target is not an
      // IRobotTcpManipulationTarget.
      IRobotTcpManipulationTarget manipulationTarget = jogMode?.JogManipulateViewModel.Target as IRobotTcpManipulationTarget;

      pathSmoothAction.TargetFolder = this._landaliaPathStatement;
      pathSmoothAction.TargetTcp = manipulationTarget;
      pathSmoothAction.LockAxis = GetValueForLockAxis(this.lockAxis);
      // For interpolation values 0 to 2, exactly one of these three flags is true. For example, 1
      // sets only InterpolateTravelClosest.
      pathSmoothAction.InterpolateEuclidian = this.interpolation == 2;
      pathSmoothAction.InterpolateTravelClosest = this.interpolation == 1;
      pathSmoothAction.InterpolateTravel = this.interpolation == 0;
      pathSmoothAction.InterpolateInWorldSpace = this.reference == 0;
      pathSmoothAction.InterpolateExternalAxes = this.smoothExternalAxis;
      pathSmoothAction.InterpolateOrientation = this.smoothOrientation;

      var messageService = IoC.Get<IMessageService>();
      // On success the message includes ReferencePointCount, formatted with the invariant culture.
      // On failure an error-level message is appended.
      if (pathSmoothAction.ApplyPathSmoothing())
      {
        messageService.AppendMessage(string.Format(CultureInfo.InvariantCulture, Resources.SmoothingExecutedMessage,
          pathSmoothAction.ReferencePointCount));
      }
      else
      {
        messageService.AppendMessage(Resources.SmoothingExecuteFailedMessage, MessageLevel.Error);
      }
    }

    private void LockAxisChanged(object value)
    {
      this.lockAxis = (int) value;
      this.GetOrCreateProperty(lockAxisPropertyName, typeof(int)).Value = this.lockAxis;
    }

    private void ReferenceChanged(object value)
    {
      this.reference = (int) value;
      this.GetOrCreateProperty(referencePropertyName, typeof(int)).Value = this.reference;
    }

    /// <summary>
    /// If this edit would leave both options off, orientation is forced back on through its own
    /// handler, which also persists it, and PropertyCollectionChanged asks the editor to re-read
    /// the values. That nested call passes true, so its own check fails and the two handlers never
    /// recurse further.
    /// </summary>
    private void SmoothExternalAxisChanged(object value)
    {
      this.smoothExternalAxis = (bool) value;
      this.GetOrCreateProperty(smoothExternalAxisPropertyName, typeof(bool)).Value = this.smoothExternalAxis;
      if (smoothOrientation == false && smoothExternalAxis == false)
      {
        SmoothOrientationChanged(true);
        PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// This mirrors SmoothExternalAxisChanged. For example, with orientation on and external axis
    /// off, unchecking orientation stores false, then SmoothExternalAxisChanged(true) stores true
    /// for the external axis, and the event is raised once from here.
    /// </summary>
    private void SmoothOrientationChanged(object value)
    {
      this.smoothOrientation = (bool) value;
      this.GetOrCreateProperty(smoothOrientationPropertyName, typeof(bool)).Value = this.smoothOrientation;
      if (smoothOrientation == false && smoothExternalAxis == false)
      {
        SmoothExternalAxisChanged(true);
        PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
