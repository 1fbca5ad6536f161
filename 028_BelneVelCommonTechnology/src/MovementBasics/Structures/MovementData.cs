using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
  [GroupLabel("TechHandler#Movement"), ValueNamePrefix("Landalia.MovementData")]
  public abstract class MovementData : GenericStructure
  {
    /// <summary>
    /// The provider
    /// </summary>
    protected readonly MovementBase provider;

    /// <summary>
    /// The button
    /// </summary>
    protected InlineFormParameterListButton button;

    private Dictionary<string, string> cdSets;

    /// <summary>
    /// Initializes a new instance of the <see cref="MovementData"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    protected MovementData(MovementBase provider)
      : base(provider.Configuration)
    {
      this.provider = provider;
    }

    /// <summary>
    /// Gets or sets the velocity.
    /// </summary>
    /// <value>The velocity.</value>
    public string VelKrl
    {
      get
      {
        // The getter reads the provider's velocity, not this instance's Velocity, so reading back
        // after a set can give a different value.
        return this.provider.Velocity.ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        // Parsed with the invariant culture, so "0.5" is accepted but "0,5" throws.
        this.Velocity = double.Parse(value, CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Gets or sets the velocity.
    /// </summary>
    /// <value>The velocity.</value>
    [IsKrlEntry("VEL", "VelKrl"), IsVisibleInParaList(-1)]
    public double Velocity { get; set; }

    /// <summary>
    /// Gets or sets the acceleration.
    /// </summary>
    /// <value>The acceleration.</value>
    [IsKrlEntry("ACC", "AccelerationToKrl"), Unit("%"), Min(0), Step(1), Max(100), DefaultValue(100), IsVisibleInParaList(-1)]
    [Label("TechHandler#Acceleration"), ParameterId("Landalia.Acceleration")]
    public int Acceleration { get; set; }

    /// <summary>
    /// Gets or sets the acceleration to KRL.
    /// </summary>
    /// <value>The acceleration to KRL.</value>
    public string AccelerationToKrl
    {
      get
      {
        // Written as a double in invariant format, e.g. 100 becomes "100".
        return Convert.ToDouble(this.Acceleration).ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        // The cast truncates toward zero, so "99.9" is stored as 99.
        this.Acceleration = (int)Convert.ToDouble(value, CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Gets or sets the display name.
    /// </summary>
    /// <value>The display name.</value>
    public string DisplayName { get; set; }

    /// <summary>
    /// Gets or sets the gear jerk.
    /// </summary>
    /// <value>The gear jerk.</value>
    [IsKrlEntry("GEAR_JERK"), Unit("%"), Min(0), Step(1), Max(100), DefaultValue(100d), IsVisibleInParaList(-1), DontSaveInModuleParameters(true)]
    [Label("TechHandler#GearJerk")]
    public double GearJerk { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX1.
    /// </summary>
    /// <value>The ignore EXAX1.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX1")]
    public bool IgnoreEXAX1 { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX2.
    /// </summary>
    /// <value>The ignore EXAX2.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX2")]
    public bool IgnoreEXAX2 { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX3.
    /// </summary>
    /// <value>The ignore EXAX3.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX3")]
    public bool IgnoreEXAX3 { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX4.
    /// </summary>
    /// <value>The ignore EXAX4.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX4")]
    public bool IgnoreEXAX4 { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX5.
    /// </summary>
    /// <value>The ignore EXAX5.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX5")]
    public bool IgnoreEXAX5 { get; set; }

    /// <summary>
    /// Gets or sets the ignore EXAX6.
    /// </summary>
    /// <value>The ignore EXAX6.</value>
    [IsVisibleInParaList(-1)]
    [DefaultValue(false), Label("TechHandler#IgnoreEXAX6")]
    public bool IgnoreEXAX6 { get; set; }

    /// <summary>
    /// Gets the name of the variable.
    /// </summary>
    /// <value>The name of the variable.</value>
    public override string VariableName
    {
      get { return this.provider.NameGeneratorVariable["MovementData"]; }
    }

    [IsKrlEntry("EXAX_IGN"), DefaultValue(0)]
    public int IgnoreExternalAxis
    {
      get
      {
        // Without a provider no external axes are known, so the mask reads as 0 and a write is
        // ignored.
        if (this.provider == null)
          return 0;

        int value = 0;
        // Bit n (value 2^n) is set only when axis n+1 is both ignored and present. For example,
        // with three axes and EXAX1 and EXAX3 ignored the result is 1 + 4 = 5, and an EXAX5 flag
        // adds nothing.
        int exAxCount = this.GetIntVariable("$EX_AX_NUM", 0);
        if (exAxCount > 0 && this.IgnoreEXAX1)
          value += 1;
        if (exAxCount > 1 && this.IgnoreEXAX2)
          value += 2;
        if (exAxCount > 2 && this.IgnoreEXAX3)
          value += 4;
        if (exAxCount > 3 && this.IgnoreEXAX4)
          value += 8;
        if (exAxCount > 4 && this.IgnoreEXAX5)
          value += 16;
        if (exAxCount > 5 && this.IgnoreEXAX6)
          value += 32;
        return value;
      }
      set
      {
        if (this.provider == null)
          return;

        // Bit 0 of the array is the lowest bit of value, so a mask of 5 sets array[0] and
        // array[2].
        BitArray array = new BitArray(new[] { value });
        int exAxCount = this.provider.Variables.IsVariableInitialized("$EX_AX_NUM") ? this.provider.Variables.GetIntVariable("$EX_AX_NUM") : 0;
        // All flags are cleared first so axes beyond $EX_AX_NUM always end up false, whatever bits
        // the mask holds.
        this.IgnoreEXAX1 = false;
        this.IgnoreEXAX2 = false;
        this.IgnoreEXAX3 = false;
        this.IgnoreEXAX4 = false;
        this.IgnoreEXAX5 = false;
        this.IgnoreEXAX6 = false;
        if (exAxCount > 0)
          this.IgnoreEXAX1 = array[0];
        if (exAxCount > 1)
          this.IgnoreEXAX2 = array[1];
        if (exAxCount > 2)
          this.IgnoreEXAX3 = array[2];
        if (exAxCount > 3)
          this.IgnoreEXAX4 = array[3];
        if (exAxCount > 4)
          this.IgnoreEXAX5 = array[4];
        if (exAxCount > 5)
          this.IgnoreEXAX6 = array[5];
      }
    }

    private int GetIntVariable(string variableName, int defaultValue)
    {
      // An uninitialised variable returns defaultValue instead of being queried.
      if (!this.provider.Variables.IsVariableInitialized(variableName))
        return defaultValue;
      return this.provider.Variables.GetIntVariable(variableName);
    }
    /// <summary>
    /// Adds to inline form.
    /// </summary>
    /// <param name="onChanged">The on changed.</param>
    /// <param name="parameterId">The parameter id.</param>
    internal InlineFormParameterListButton AddToInlineForm(Action<ChildBase, string, string> onChanged, string parameterId)
    {
      this.button = provider.InlineFormGenerator.AddParameterListButton(parameterId, onChanged, null, this);
      this.button.Value = this.DisplayName;
      this.button.Key = parameterId;
      // Global point data uses its own maximum length for the display name.
      this.button.MaxLength = this.provider.PointParamData.IsGlobal ? this.provider.MaxGlobalMovementDataDisplayNameLength : this.provider.MaxMovementDataDisplayNameLength;
      return this.button;
    }

    /// <summary>
    /// Inserts  into the inline form at a given index.
    /// </summary>
    /// <param name="index">The index.</param>
    internal InlineFormParameterListButton InsertIntoInlineForm(int index, string parameterId)
    {
      // An index beyond the last existing child appends the button instead of inserting it.
      int count = this.provider.InlineFormGenerator.Children.Count - 1;
      if (index > count)
        this.button = this.provider.InlineFormGenerator.AddParameterListButton(parameterId, this);
      else
        this.button = this.provider.InlineFormGenerator.InsertParameterListButton(parameterId, index, this);

      this.button.Value = this.DisplayName;
      return this.button;
    }

    /// <summary>
    /// Updates from passed data.
    /// </summary>
    public void Update()
    {
      // Does nothing until AddToInlineForm or InsertIntoInlineForm has created the button.
      if (this.button != null)
        this.button.ParameterList.UpdateFrom(this);
    }

    /// <summary>
    /// Gets the disabled display text in parameter list.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override string GetDisabledDisplayTextInParameterList(string propertyName)
    {
      // Ignore-axis flags are locked for users without the ModifyAdvancedKRL right.
      if (IsIgnoreExaxProperty(propertyName) && !this.provider.UserAccess.HasRights("ModifyAdvancedKRL"))
        return "TechHandler#UserInsufficientFeatureRightsForOriBehavior";

      return base.GetDisabledDisplayTextInParameterList(propertyName);
    }

    private static bool IsIgnoreExaxProperty(string propertyName)
    {
      return
        propertyName == "IgnoreEXAX1" ||
        propertyName == "IgnoreEXAX2" ||
        propertyName == "IgnoreEXAX3" ||
        propertyName == "IgnoreEXAX4" ||
        propertyName == "IgnoreEXAX5" ||
        propertyName == "IgnoreEXAX6";
    }
  }

  /// <summary>
  /// MovementData for PTP motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData")]
  public class MovementDataPtp : MovementDataPdat
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataPtp"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataPtp(MovementBase provider)
      : base(provider)
    { }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      // Acceleration takes slot 0, and the approximation distance takes slot 1 only while blending
      // is enabled.
      if (propertyName == "Acceleration")
        return 0;
      if (propertyName == "ApproximationDistance")
      {
        if (!this.provider.IsBlendingEnabled)
          return -1;
        return 1;
      }
      return base.GetPositionInParameterList(propertyName);
    }

    /// <summary>
    /// Gets the unit.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override string GetUnit(string propertyName)
    {
      if (propertyName == "ApproximationDistance")
      {
        // The unit depends on the configured PTP criterion: "%" for C_PTP and "mm" otherwise, with
        // C_DIS as the default.
        if (this.provider.Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP", "C_DIS") == "C_PTP")
          return "%";
        return "mm";
      }
      return base.GetUnit(propertyName);
    }

    /// <summary>
    /// Gets the max.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override double GetMax(string propertyName)
    {
      if (propertyName == "ApproximationDistance")
        return this.provider.Configuration.GetValue("BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP", "C_DIS") == "C_PTP" ? 100 : 1000;
      return base.GetMax(propertyName);
    }
  }

  /// <summary>
  /// MovementData for PTP motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData")]
  public class MovementDataPtpSplineBlock : MovementDataPdat
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataPtpSplineBlock"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataPtpSplineBlock(MovementBase provider)
      : base(provider)
    { }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "Acceleration")
        return 0;
      if (propertyName == "ApproximationDistance")
      {
        if (!this.provider.IsBlendingEnabled)
          return -1;
        return 1;
      }

      // Gear jerk is hidden in the spline block form.
      if (propertyName == "GearJerk")
        return -1;
      return base.GetPositionInParameterList(propertyName);
    }
  }

  /// <summary>
  /// MovementData for SCIRC motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData"), GroupLabel("TechHandler#Movement", "TechHandler#CircleConfig")]
  public class MovementDataScirc : MovementDataLdat
  {
    private SplineBase splineProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataScirc"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataScirc(SplineBase provider)
      : base(provider)
    {
      this.splineProvider = provider;
    }

    /// <summary>
    /// Gets the disabled display text in parameter list.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override string GetDisabledDisplayTextInParameterList(string propertyName)
    {
      // Orientation behaviour fields, including the per-axis ones, need the ModifyAdvancedKRL
      // right.
      if (propertyName == "OriBehaviorEndPoint" || propertyName == "OriBehaviorAuxPoint" || IsExAxProperty(propertyName))
      {
        if (!this.provider.UserAccess.HasRights("ModifyAdvancedKRL"))
          return "TechHandler#UserInsufficientFeatureRightsForOriBehavior";
      }

      return base.GetDisabledDisplayTextInParameterList(propertyName);
    }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "GearJerk")
        return -1;
      if (propertyName == "AxisVelocity")
        return 1;
      if (propertyName == "AxisAcceleration")
        return 2;
      if (propertyName == "OrientationType")
        return 3;
      if (propertyName == "CircType")
        return 4;
      if (propertyName == "ApproximationDistance")
      {
        if (!this.provider.IsBlendingEnabled)
          return -1;
        return 5;
      }

      // The aux-point orientation takes slot 0, ahead of the per-axis aux entries at 1 to 6.
      if (propertyName == "OriBehaviorAuxPoint")
        return 0;
      if (propertyName == "OriBehaviorEndPoint")
      {
        // Slot 7 is shared with IgnoreEXAX2 on a spline fold; the end-point entries appear only
        // while angle input is enabled.
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 7;
      }
      // Read without an initialisation check, unlike GetIntVariable in the base class.
      int exAxCount = this.provider.Variables.GetIntVariable("$EX_AX_NUM");
      SplineBase splineFold = this.provider as SplineBase;
      // The ignore-axis checkboxes are placed only on a spline fold, and only for axes that exist;
      // axes beyond $EX_AX_NUM fall through to the base class.
      if (splineFold != null && splineFold.IsOnSplineFold)
      {
        if (propertyName == "IgnoreEXAX1" && exAxCount > 0)
          return 6;
        if (propertyName == "IgnoreEXAX2" && exAxCount > 1)
          return 7;
        if (propertyName == "IgnoreEXAX3" && exAxCount > 2)
          return 8;
        if (propertyName == "IgnoreEXAX4" && exAxCount > 3)
          return 9;
        if (propertyName == "IgnoreEXAX5" && exAxCount > 4)
          return 10;
        if (propertyName == "IgnoreEXAX6" && exAxCount > 5)
          return 11;
      }
      // Per-axis aux orientation entries occupy slots 1 to 6, one per existing external axis.
      if (propertyName == "OriBehaviorAuxE1" && exAxCount > 0)
        return 1;
      if (propertyName == "OriBehaviorAuxE2" && exAxCount > 1)
        return 2;
      if (propertyName == "OriBehaviorAuxE3" && exAxCount > 2)
        return 3;
      if (propertyName == "OriBehaviorAuxE4" && exAxCount > 3)
        return 4;
      if (propertyName == "OriBehaviorAuxE5" && exAxCount > 4)
        return 5;
      if (propertyName == "OriBehaviorAuxE6" && exAxCount > 5)
        return 6;
      // Per-axis end orientation entries occupy slots 8 to 13, and are shown only while angle
      // input is enabled.
      if (propertyName == "OriBehaviorEndE1" && exAxCount > 0)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 8;
      }
      if (propertyName == "OriBehaviorEndE2" && exAxCount > 1)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 9;
      }
      if (propertyName == "OriBehaviorEndE3" && exAxCount > 2)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 10;
      }
      if (propertyName == "OriBehaviorEndE4" && exAxCount > 3)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 11;
      }
      if (propertyName == "OriBehaviorEndE5" && exAxCount > 4)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 12;
      }
      if (propertyName == "OriBehaviorEndE6" && exAxCount > 5)
      {
        if (!this.splineProvider.IsAngleEnabled)
          return -1;
        return 13;
      }
      return base.GetPositionInParameterList(propertyName);
    }

    private bool IsExAxProperty(string propertyName)
    {
      return
        propertyName == "OriBehaviorEndE1" ||
        propertyName == "OriBehaviorEndE2" ||
        propertyName == "OriBehaviorEndE3" ||
        propertyName == "OriBehaviorEndE4" ||
        propertyName == "OriBehaviorEndE5" ||
        propertyName == "OriBehaviorEndE6" ||
        propertyName == "OriBehaviorAuxE1" ||
        propertyName == "OriBehaviorAuxE2" ||
        propertyName == "OriBehaviorAuxE3" ||
        propertyName == "OriBehaviorAuxE4" ||
        propertyName == "OriBehaviorAuxE5" ||
        propertyName == "OriBehaviorAuxE6";
    }
  }

  /// <summary>
  /// MovementData for SLIN motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData")]
  public class MovementDataSlin : MovementDataLdat
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataSlin"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataSlin(MovementBase provider)
      : base(provider)
    { }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "GearJerk")
        return -1;
      if (propertyName == "AxisVelocity")
        return 1;
      if (propertyName == "AxisAcceleration")
        return 2;
      if (propertyName == "OrientationType")
        return 3;
      // Slot 4 is used only with blending, so the ignore-axis slots start at 5 either way.
      if (propertyName == "ApproximationDistance")
      {
        if (!this.provider.IsBlendingEnabled)
          return -1;
        return 4;
      }
      SplineBase splineFold = this.provider as SplineBase;
      if (splineFold != null && splineFold.IsOnSplineFold)
      {
        // Slots 5 to 10 are used on a spline fold, one per existing external axis; $EX_AX_NUM is
        // read without an initialisation check.
        if (propertyName == "IgnoreEXAX1" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 0)
          return 5;
        if (propertyName == "IgnoreEXAX2" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 1)
          return 6;
        if (propertyName == "IgnoreEXAX3" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 2)
          return 7;
        if (propertyName == "IgnoreEXAX4" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 3)
          return 8;
        if (propertyName == "IgnoreEXAX5" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 4)
          return 9;
        if (propertyName == "IgnoreEXAX6" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 5)
          return 10;
      }
      return base.GetPositionInParameterList(propertyName);
    }
  }

  /// <summary>
  /// MovementData for SPL motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData")]
  public class MovementDataSpl : MovementDataLdat
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataSpl"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataSpl(MovementBase provider)
      : base(provider)
    { }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "GearJerk")
        return -1;
      if (propertyName == "AxisVelocity")
        return 1;
      if (propertyName == "AxisAcceleration")
        return 2;
      if (propertyName == "OrientationType")
        return 3;

      // SPL has no approximation slot here, so the ignore-axis flags start at 4.
      SplineBase splineFold = this.provider as SplineBase;
      if (splineFold != null && splineFold.IsOnSplineFold)
      {
        if (propertyName == "IgnoreEXAX1" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 0)
          return 4;
        if (propertyName == "IgnoreEXAX2" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 1)
          return 5;
        if (propertyName == "IgnoreEXAX3" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 2)
          return 6;
        if (propertyName == "IgnoreEXAX4" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 3)
          return 7;
        if (propertyName == "IgnoreEXAX5" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 4)
          return 8;
        if (propertyName == "IgnoreEXAX6" && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 5)
          return 9;
      }

      return base.GetPositionInParameterList(propertyName);
    }
  }

  /// <summary>
  /// MovementData for SPLINE motions.
  /// </summary>
  [ValueNamePrefix("Landalia.MovementData")]
  public class MovementDataSplineBlock : MovementDataLdat
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MovementDataSplineBlock"/> class.
    /// </summary>
    /// <param name="provider">The provider.</param>
    public MovementDataSplineBlock(MovementBase provider)
      : base(provider)
    { }

    /// <summary>
    /// Retrieves the value of the KrlEntryPosition-property of the IsVisibleParaListAttribute.
    /// </summary>
    /// <param name="propertyName">Name of the property for which the KrlEntryPosition should be retrieved.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "GearJerk")
        return -1;

      // Without blending the approximation distance is hidden, but the following slots keep their
      // numbers starting at 2.
      if (propertyName == "ApproximationDistance")
        return this.provider.IsBlendingEnabled ? 1 : -1;
      else if (propertyName == "AxisVelocity")
        return 2;
      else if (propertyName == "AxisAcceleration")
        return 3;
      else if (propertyName == "OrientationType")
        return 4;
      else if (propertyName == "CircType")
        return 5;
      else
        return base.GetPositionInParameterList(propertyName);
    }
  }
}
