namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;

  using JetBrains.Annotations;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.Interfaces;

  /// <summary>
  /// A model for the controller parameters concerning the Software boundaries of a robot.
  /// </summary>
  public sealed class SoftBoundsParameterViewModel : ItemsPropertyViewModel
  {
    /// <summary>
    /// The machine service
    /// </summary>
    private readonly IKinematicMachineServices machineService;

    /// <summary>
    /// Initializes a new instance of the <see cref="SoftBoundsParameterViewModel"/> class.
    /// </summary>
    /// <param name="machineService">The machine service.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SoftBoundsParameterViewModel([NotNull] IKinematicMachineServices machineService, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(machineService.KinematicMachine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      if (machineService == null)
      {
        throw new ArgumentNullException("machineService");
      }

      // The service is kept because InitializeItems asks it for the axis order.
      this.machineService = machineService;
      // GroupKey and ResourceKey share the key "SoftBounds".
      this.GroupKey = "SoftBounds";
      this.ResourceKey = "SoftBounds";
    }

    /// <summary>
    /// Gets the title for the axis column in the grid.
    /// </summary>
    /// <value>The axis caption.</value>
    public string AxisCaption
    {
      get
      {
        // Captions are resolved on every read, so they follow the current culture after a change
        // notification.
        return this.ResolveResource("KinematicNode");
      }
    }

    /// <summary>
    /// Gets the title for the negative column in the grid.
    /// </summary>
    /// <value>The negative caption.</value>
    public string NegativeCaption
    {
      get
      {
        return this.ResolveResource("Negative");
      }
    }

    /// <summary>
    /// Gets the title for the positive column in the grid.
    /// </summary>
    /// <value>The positive caption.</value>
    public string PositiveCaption
    {
      get
      {
        return this.ResolveResource("Positive");
      }
    }

    /// <summary>
    /// Initializes the items.
    /// </summary>
    /// <returns>Soft bound values as <see cref="SoftBoundPairViewModel"/></returns>
    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      // One pair per axis, in the order GetAxisSequence returns. This runs only once, on the first
      // access to Items.
      var axisSequence = this.machineService.GetAxisSequence();
      foreach (var node in axisSequence)
      {
        yield return new SoftBoundPairViewModel(node, this.ServiceProvider, this.ResolveResource, this.ParameterLockCondition);
      }
    }

    /// <inheritdoc />
    public override void UpdateCultureDependentValues()
    {
      // Raising the caption changes makes bindings re-read them in the new culture.
      base.UpdateCultureDependentValues();
      this.FirePropertyChanged(() => this.AxisCaption);
      this.FirePropertyChanged(() => this.NegativeCaption);
      this.FirePropertyChanged(() => this.PositiveCaption);
    }
  }
}
