namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;

  using JetBrains.Annotations;
  using BelneVel.Atoms.KinematicMachine;

  /// <summary>
  /// Specialized <see cref="ValidationContext"/> that allows validation of soft bounds based on machine
  /// specific limits.
  /// </summary>
  public class SoftBoundValidationContext : ValidationContext
  {
    /// <summary>
    /// The axis type.
    /// </summary>
    private readonly AxisTypeEnum type;

    /// <summary>
    /// Initializes a new instance of the <see cref="SoftBoundValidationContext"/> class.
    /// </summary>
    /// <param name="resolveResource">The resolve resource business logic.</param>
    /// <param name="type">The type.</param>
    public SoftBoundValidationContext(Func<string, string> resolveResource, AxisTypeEnum type)
      : base(resolveResource)
    {
      this.type = type;
    }

    /// <summary>
    /// Gets the lower limit.
    /// </summary>
    /// <value>The lower.</value>
    public double? Lower
    {
      get
      {
        if (this.LowerBound == null)
        {
          return null;
        }

        // A value that is not a boxed double reads as null, and a null value skips every check
        // that needs it.
        return this.LowerBound.GetValue() as double?;
      }
    }

    public IValidationContextMember LowerBound
    {
      get
      {
        // Members are looked up by property name, so the keys must match the properties added in
        // SoftBoundPairViewModel.
        if (this.Members.ContainsKey("SoftwareBoundLower"))
        {
          return this.Members["SoftwareBoundLower"];
        }

        return null;
      }
    }

    /// <summary>
    /// Gets the upper bound.
    /// </summary>
    /// <value>The upper.</value>
    public double? Upper
    {
      get
      {
        if (this.UpperBound == null)
        {
          return null;
        }

        return this.UpperBound.GetValue() as double?;
      }
    }

    public IValidationContextMember UpperBound
    {
      get
      {
        if (this.Members.ContainsKey("SoftwareBoundUpper"))
        {
          return this.Members["SoftwareBoundUpper"];
        }

        return null;
      }
    }

    /// <summary>
    /// Validates the lower.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="lower">The lower.</param>
    /// <param name="upper">The upper.</param>
    /// <returns>Message id for validation</returns>
    public static string ValidateLower(AxisTypeEnum type, double? lower, double? upper)
    {
      // The range check runs first, so a mismatch is only reported once the value is in range. For
      // example, on a Roboter axis -359 fails and -358 passes.
      if (type == AxisTypeEnum.Roboter && lower.HasValue && lower.Value < -358)
      {
        return "LowerSoftBoundOutOfBounds";
      }

      // Except on JaCpElValve axes, upper must be strictly greater than lower: lower 10 with upper
      // 10 is a mismatch. If either value is missing, this check is skipped.
      if (type != AxisTypeEnum.JaCpElValve && lower.HasValue && upper.HasValue && (upper <= lower))
      {
        return "SoftBoundMismatch";
      }

      return null;
    }

    /// <summary>
    /// Validates the upper.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="lower">The lower.</param>
    /// <param name="upper">The upper.</param>
    /// <returns>Message id for validation</returns>
    public static string ValidateUpper(AxisTypeEnum type, double? lower, double? upper)
    {
      // On a Roboter axis, 359 fails and 358 passes.
      if (type == AxisTypeEnum.Roboter && upper.HasValue && upper.Value > 358)
      {
        return "UpperSoftBoundOutOfBounds";
      }

      if (type != AxisTypeEnum.JaCpElValve && lower.HasValue && upper.HasValue && (upper <= lower))
      {
        return "SoftBoundMismatch";
      }

      return null;
    }

    /// <inheritdoc />
    public override void Validate([NotNull] IValidationContextMember sender)
    {
      // A change to one bound can create or clear the mismatch on both, so the other bound's error
      // is recomputed as well. A sender that is neither bound is ignored.
      if (sender == this.UpperBound)
      {
        var error = ValidateUpper(this.type, this.Lower, this.Upper);
        if (error == null)
        {
          this.Errors[this.UpperBound] = null;
        }
        else
        {
          this.Errors[this.UpperBound] = this.Translate(error);
        }

        if (this.LowerBound != null)
        {
          error = ValidateLower(this.type, this.Lower, this.Upper);
          if (error == null)
          {
            this.Errors[this.LowerBound] = null;
          }
          else
          {
            this.Errors[this.LowerBound] = this.Translate(error);
          }

          this.LowerBound.Validate(false);
        }
      }

      if (sender == this.LowerBound)
      {
        var error = ValidateLower(this.type, this.Lower, this.Upper);
        if (error == null)
        {
          this.Errors[this.LowerBound] = null;
        }
        else
        {
          this.Errors[this.LowerBound] = this.Translate(error);
        }

        if (this.UpperBound != null)
        {
          error = ValidateUpper(this.type, this.Lower, this.Upper);
          if (error == null)
          {
            this.Errors[this.UpperBound] = null;
          }
          else
          {
            this.Errors[this.UpperBound] = this.Translate(error);
          }

          this.UpperBound.Validate(false);
        }
      }
    }
  }
}
