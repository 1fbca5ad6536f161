/*
 * Builds the one-line text shown for an SPL spline element and adds SPL-specific visibility rules
 * and code generation to the shared spline base. DisplayText starts with "SPL " and the point
 * name, then calls a fixed series of Append helpers; each helper adds its fragment only when its
 * enable flag or parameter value allows it. The visibility overrides follow the movement-parameter
 * flag and block membership, and CanBeAdded limits the element to SplineBlockInlineForm blocks.
 */
using BelneVel.Krl2.Annotations;
using System;
using System.Collections.Generic;
using System.Text;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
  /// <summary>
  ///   Represents the spline element that realizes a slow (under 2m/sec) movement of the tool center point. In a spline
  ///   block, these elements are not dependent on the orientation control type of previous elements, nor do they have
  ///   any influence on the orientation control type of subsequent elements.
  /// </summary>
  /// <seealso cref="Landalia.TechnologyCore.InlineForms.SplineInlineFormBase" />
  public class SplInlineForm : SplineInlineFormBase
  {
    /// <summary>
    ///   Touch up identifier (T)
    /// </summary>
    public static readonly string Identifier = @"SPL";

    /// <summary>
    /// Uses the SPL parameter set from SplineParameterBuilder and the default configuration, then
    /// chains to the full constructor.
    /// </summary>
    public SplInlineForm(ITechnology technology)
      : this(technology, SplineParameterBuilder.ForSplMovement(), TpBasisConfiguration.Default)
    {
    }

    public SplInlineForm(ITechnology technology, ITpBasisConfiguration configuration)
      : this(technology, SplineParameterBuilder.ForSplMovement(), configuration)
    {
    }

    #region Public Properties

    public override Motion Motion { get; } = Motion.Spl;

    /// <summary>
    /// Full constructor; the base stores the configuration and throws ArgumentNullException when it
    /// is null.
    /// </summary>
    public SplInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
      : base(technology, parameters, configuration)
    {
    }

    [PropertyChangedBy(
      nameof(PointName),
      nameof(VelocityFieldEnabled),
      nameof(MovementParameterFieldEnabled),
      nameof(MovementDataName),
      nameof(CollisionDetectionFieldEnabled),
      nameof(CollisionDetectionSetNumber),
      nameof(OriType),
      "PathVelocity",
        "SplineLogicName",
				"ConstantVelocity",
				"ConditionalStop",
				"SyncId")]
    public override string DisplayText
    {
      get
      {
        // Fragments are appended in this fixed order. For example, with point P1 and only the
        // velocity flag set, the text is "SPL P1 Vel=" followed by the path velocity and its unit.
        StringBuilder builder = new StringBuilder();
        builder.Append("SPL ");
        builder.Append(PointName);
        AppendVelocity(builder);
        AppendMovementDataName(builder);
        AppendMotionSync(builder);
        AppendCollisionDetection(builder);
        AppendOriType(builder);
        AppendSplineLogicName(builder);
        return builder.ToString();
      }
    }

    /// <summary>
    /// Appends only the sync id. It adds nothing when there is no MotionSync parameter or its value
    /// is null, and unlike the base GetMotionSync it never appends the fold text.
    /// </summary>
    private void AppendMotionSync(StringBuilder builder)
    {
      ICommandParameter syncParameter = GetParameter("MotionSync");
      if (syncParameter == null) return;
      MotionSync syncValue = syncParameter.GetValue<MotionSync>();
      if (syncValue == null) return;
      builder.Append($" Sync={syncValue.SyncId}");
    }

    /// <summary>
    /// An empty string is the fallback value passed to GetParameterValue.
    /// </summary>
    public string MovementDataName => this.GetParameterValue("MovementDataName", p => string.Empty);

    public override string Name => Identifier;

    public string OriType => this.GetParameterValue<string>("OriType");

    public string PointName => this.GetParameterValue<string>("PointName");

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Only blocks of type SplineBlockInlineForm, including subclasses, accept SPL elements. The
    /// "is" test is false for null.
    /// </summary>
    public override bool CanBeAdded(ISplineBlockInlineForm splineBlock)
    {
      return splineBlock is SplineBlockInlineForm;
    }

    #endregion

    protected override ISplineElementCodeGenerator CreateKrlCodeGenerator()
    {
      return new SplCodeGenerator(ParameterDictionary);
    }

    protected override IKrlLanguageImporter GetKrlParameterImporter()
    {
      return new SingleSplineParameterImporter(this);
    }

    /// <summary>
    /// Movement data name, axis acceleration, axis velocity and orientation type are shown or
    /// hidden together by the movement-parameter flag.
    /// </summary>
    protected override void UpdateMovementDataVisibility()
    {
      SetIsVisible(nameof(MovementDataName), MovementParameterFieldEnabled);
      SetIsVisible("AxisAcceleration", MovementParameterFieldEnabled);
      SetIsVisible("AxisVelocity", MovementParameterFieldEnabled);
      SetIsVisible(nameof(OriType), MovementParameterFieldEnabled);
    }

    /// <summary>
    /// After the base updates visibility for the new block state, the constant-velocity spline
    /// action is shown only while the element is inside a block.
    /// </summary>
    protected override void UpdateParametersOnBlockChange()
    {
      base.UpdateParametersOnBlockChange();
      SetIsVisible("SplineActions.ConstantVelocity", InsideBlock);
    }

    /// <summary>
    /// Set numbers of zero or below print as OFF. For example, set 3 gives " ColDectect[3]", while
    /// 0 or the unset fallback -1 gives " ColDectect=OFF".
    /// </summary>
    private void AppendCollisionDetection(StringBuilder builder)
    {
      if (!CollisionDetectionFieldEnabled) return;
      if (CollisionDetectionSetNumber <= 0)
      {
        builder.Append(@" ColDectect=OFF");
      }
      else
      {
        builder.Append($@" ColDectect[{CollisionDetectionSetNumber}]");
      }
    }

    private void AppendMovementDataName(StringBuilder builder)
    {
      // A name that is blank or whitespace-only is left out of the text.
      if (!MovementParameterFieldEnabled || string.IsNullOrWhiteSpace(MovementDataName)) return;
      builder.Append($@" {MovementDataName}");
    }

    private void AppendOriType(StringBuilder builder)
    {
      // "#VAR" is matched case-insensitively and omitted. Any other value loses its leading '#',
      // so "#CONSTANT" becomes " ORI=CONSTANT".
      if (!MovementParameterFieldEnabled || string.Equals(OriType, @"#VAR", StringComparison.OrdinalIgnoreCase)) return;
      builder.Append($" ORI={OriType.TrimStart('#')}");
    }

    private void AppendSplineLogicName(StringBuilder builder)
    {
      // GetSplineLogicName returns an empty string unless a conditional stop or a
      // constant-velocity action is set.
      builder.Append(GetSplineLogicName());
    }

    private void AppendVelocity(StringBuilder builder)
    {
      // The velocity text uses PathVelocity, and 2.0 is the fallback passed to
      // GetPathVelocityAsString.
      if (!VelocityFieldEnabled) return;
      var pathVelocityParameter = ParameterDictionary["PathVelocity"];
      string velocity = $" Vel={ParameterDictionary.GetPathVelocityAsString(() => 2.0)} {pathVelocityParameter.GetUnit()}";
      builder.Append(velocity);
    }
  }
}
