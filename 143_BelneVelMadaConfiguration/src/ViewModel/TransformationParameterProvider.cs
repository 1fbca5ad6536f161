using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;

using BelneVel.Common.LockHandling;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

using BelneVel.MadaConfiguration.Helpers;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Provides all the transformation view-models for the given machine model.
  /// </summary>
  public class TransformationParameterProvider
  {
    /// <summary>
    /// One frame model per kinematic node, so a node reached from several end nodes is edited and
    /// saved through a single model.
    /// </summary>
    private readonly Dictionary<IKinematicNode, FrameParameterViewModel> sharedFrameModels;
    private readonly List<CultureUpdater> cultureUpdaters;

    public TransformationParameterProvider(KinematicMachineViewModel machineModel, Func<string, string> resolveResource, LockCondition canParameterEditCondition, IAccessRightsManager accessRightsManager)
    {
      MachineModel = machineModel;
      ResolveResource = resolveResource;
      CanParameterEditCondition = canParameterEditCondition;
      AccessRightsManager = accessRightsManager;

      // Computed once here; BuildTransformations relies on it before any transformation exists.
      IsMultiTrafoKinematic = Machine.IsMultiTrafoKinematic();

      sharedFrameModels = new Dictionary<IKinematicNode, FrameParameterViewModel>();
      cultureUpdaters = new List<CultureUpdater>();
      // Robots get an empty list, so DynamicTransformation stays null and CreateParameters yields
      // nothing.
      if (Machine.IsRobot)
      {
        //for robot transformations ist not editable
        Transformations = new List<PropertyViewModel>(0);
      }
      else
      {
        // ToList forces the lazy builder now, so shared models and culture updaters exist before
        // the dynamic transformation reads them.
        Transformations = BuildTransformations().ToList();

        if (Machine.ContainsDynamicTransformation())
        {
          // Add input transformation with output to transformations
          DynamicTransformation = new DynamicTransformationViewModel(Machine.CreateDynamicTransformationHandler(), Transformations.Cast<Interfaces.IExternalTransformationProxy>().ToArray(), this);
        }
      }
    }

    /// <summary>
    /// Gets the dynamic transformation view-model for the given machine model.
    /// </summary>
    public PropertyViewModel DynamicTransformation
    {
      get;
    }

    /// <summary>
    /// Gets the transformation view-models for the given machine model.
    /// </summary>
    [NotNull, ItemNotNull]
    public IReadOnlyList<PropertyViewModel> Transformations
    {
      get;
    }

    /// <summary>
    /// Gets the machine model.
    /// </summary>
    [NotNull]
    public KinematicMachineViewModel MachineModel
    {
      get;
    }

    /// <summary>
    /// Gets the resolve resource function.
    /// </summary>
    [NotNull]
    public Func<string, string> ResolveResource
    {
      get;
    }

    /// <summary>
    /// Gets the condition defining whether or not this model can be edited.
    /// </summary>
    [NotNull]
    public LockCondition CanParameterEditCondition
    {
      get;
    }

    /// <summary>
    /// Gets the access rights manager
    /// </summary>
    [NotNull]
    public IAccessRightsManager AccessRightsManager
    {
      get;
    }

    /// <summary>
    /// Gets the machine from the machine model.
    /// </summary>
    [NotNull]
    public IKinematicMachine Machine => MachineModel.DomainObject;

    /// <summary>
    /// Gets a value indicating whether or not the given machine model is a multi trafo kinematic.
    /// </summary>
    public bool IsMultiTrafoKinematic
    {
      get;
    }

    /// <summary>
    /// Ensures all the created view-models to display the correct name/description for the current culture.
    /// </summary>
    public void UpdateCulture()
    {
      foreach (CultureUpdater updater in cultureUpdaters)
      {
        updater.Update();
      }
    }

    /// <summary>
    /// Creates transformation view-modles for the machine model.
    /// </summary>
    [NotNull, ItemNotNull]
    public IEnumerable<PropertyViewModel> CreateParameters()
    {
      // The dynamic transformation, when present, always comes before the plain transformations.
      if (null != DynamicTransformation)
      {
        yield return DynamicTransformation;
      }

      foreach (var transformation in Transformations)
      {
        yield return transformation;
      }
    }

    [NotNull]
    private static string GetVariable(int number)
    {
      // Only positions 1 to 3 of a node chain have a variable; a fourth node throws.
      switch (number)
      {
        case 1:
          return "TA1KR";
        case 2:
          return "TA2A1";
        case 3:
          return "TA3A2";
        default:
          throw new NotSupportedException("External kinematics only support 3 axes.");
      }
    }

    /// <summary>
    /// Builds all the transformations for the current machine model.
    /// </summary>
    [NotNull, ItemNotNull]
    private IEnumerable<PropertyViewModel> BuildTransformations()
    {
      // Single-transformation machines reuse the machine model's own parameter instead of building
      // per-node models.
      if (!IsMultiTrafoKinematic)
      {
        yield return MachineModel.ExternalKinematicTransformationParameters;
      }
      else
      {
        var nodes = IsMultiTrafoKinematic ? Machine.GetEndNodes() : new List<IKinematicNode> { Machine.GetDefaultEndnode() };

        foreach (var endNode in nodes)
        {
          List<PropertyViewModel> axes;
          PropertyViewModel flange;
          PropertyViewModel measurementPin;

          BuildTransformation(endNode, out axes, out flange, out measurementPin);

          yield return new ExtendedTransformationViewModel(endNode, axes, flange, measurementPin, this);
        }
      }
    }

    /// <summary>
    /// Builds the transformation for that given end node.
    /// </summary>
    /// <param name="endNode">The end node to build the transformation for.</param>
    /// <param name="axes">Outputs list of axes viewModels, for that end node.</param>
    /// <param name="flange">Outputs flange viewModel, for that end node.</param>
    /// <param name="measurementPin">Outputs measurement pin viewModel, for that end node.</param>
    private void BuildTransformation(IKinematicNode endNode, out List<PropertyViewModel> axes, out PropertyViewModel flange, out PropertyViewModel measurementPin)
    {
      // At most three axis models per end node, matching the three variable names.
      axes = new List<PropertyViewModel>(3);
      flange = null;
      measurementPin = null;

      MachineTransformationIdentifier identifier = MachineTransformationIdentifier.For(endNode);
      // Example: a machine index of 4 and transformation number 2 give machine number 5, used in
      // descriptions as "$ET5_...".
      var machineNumber = MachineModel.MachineServices.GetKrcMachineIndex(1, true) + identifier.TransformationNumber - 1;
      var number = default(int);

      var nodesAndSelf = endNode.GetPreviousNodesAndSelf();

      foreach (var node in nodesAndSelf)
      {
        // Counts every node in the chain, including ones skipped as invisible or stateless, so the
        // number is the node's position rather than the count of shown axes.
        ++number;
        var defaultState = GetDefaultGeometricState(node);

        if (null != defaultState && AccessRightsManager.IsVisible(defaultState))
        {
          // Copy taken so each closure keeps this iteration's position when called later on
          // culture updates.
          var numberCopy = number;
          Func<string> variableFunction = () => GetVariable(numberCopy);
          Func<string> nameFunction = () => GetName(numberCopy);
          Func<string> descriptionFunction = () => GetDescription(numberCopy, machineNumber);
          // A node already seen for an earlier end node gets a wrapper around the existing model
          // instead of a second model.
          if (sharedFrameModels.TryGetValue(node, out FrameParameterViewModel sharedModel))
          {
            var axisModel = new FrameParameterViewModelWrapper(sharedModel, variableFunction(), nameFunction(), descriptionFunction(), "TransformationParameters", ResolveResource);
            cultureUpdaters.Add(new CultureUpdater(axisModel, nameFunction, descriptionFunction));
            axes.Add(axisModel);
          }
          else
          {
            var axisModel = new FrameParameterViewModel(
              defaultState, "Offset",
              variableFunction(), nameFunction(), descriptionFunction(), "TransformationParameters",
              MachineModel.ServiceProvider, ResolveResource, CanParameterEditCondition, false);
            cultureUpdaters.Add(new CultureUpdater(axisModel, nameFunction, descriptionFunction));
            axes.Add(axisModel);
            sharedFrameModels.Add(node, axisModel);
          }
        }
      }

      // A transformation must have at least base offset -> no axes means no transformation.
      if (axes.LastOrDefault() == null)
      {
        return;
      }

      var materialHandlingService = MachineModel.MadaServices.GetKinematicNodeService(endNode);
      var flangeFrame = materialHandlingService.GetBaseGeometricFrame("Flange Base");
      if (null != flangeFrame && AccessRightsManager.IsVisible(flangeFrame))
      {
        // The flange label uses the last chain position, so with three nodes it reads as the
        // flange of axis 3.
        var flangeModel = new FrameParameterViewModel(
          flangeFrame, "Offset",
          "TFLA3", string.Format(ResolveResource("FrameFlangeAxis"), number), GetDescription("TFLA3", machineNumber), "TransformationParameters",
          MachineModel.ServiceProvider, ResolveResource, CanParameterEditCondition, false);
        // The updaters recompute labels through ResolveResource so a culture switch re-reads the
        // resources.
        cultureUpdaters.Add(new CultureUpdater(flangeModel, () => string.Format(ResolveResource("FrameFlangeAxis"), number), () => GetDescription("TFLA3", machineNumber)));
        flange = flangeModel;
      }

      var measurementPinTcp = materialHandlingService.GetMeasurementPinTcp();
      if (null != measurementPinTcp && AccessRightsManager.IsVisible(measurementPinTcp))
      {
        var measurementTcpModel = new FrameParameterViewModel(
          measurementPinTcp, "Offset",
          "TPINFL", ResolveResource("FrameMeasurementPointFlange"), GetDescription("TPINFL", machineNumber), "TransformationParameters",
          MachineModel.ServiceProvider, ResolveResource, CanParameterEditCondition, false);
        cultureUpdaters.Add(new CultureUpdater(measurementTcpModel, () => ResolveResource("FrameMeasurementPointFlange"), () => GetDescription("TPINFL", machineNumber)));
        measurementPin = measurementTcpModel;
      }
    }

    /// <summary>
    /// Gets the current geometric state for the given node, according to it's kinematic type.
    /// </summary>
    /// <param name="node">The node to determine the state for.</param>
    /// <returns>The geometric state or null, if there is no geometric state, for that node.</returns>
    [CanBeNull]
    private IGeometricState GetDefaultGeometricState(IKinematicNode node)
    {
      return MachineModel.MadaServices.GetKinematicNodeService(node).GetDefaultState();
    }

    /// <summary>
    /// Gets the display name for the given number value.
    /// </summary>
    /// <param name="number">The number to get the display name for.</param>
    /// <returns>The display name of the given number.</returns>
    [NotNull]
    private string GetName(int number)
    {
      switch (number)
      {
        case 1:
          return ResolveResource("FrameAxisBasePoint");
        case 2:
          return string.Format(ResolveResource("FrameAxisAxis"), 2, 1);
        case 3:
          return string.Format(ResolveResource("FrameAxisAxis"), 3, 2);
        default:
          return "UnknownTrafoName";
      }
    }

    /// <summary>
    /// Gets the display description for the given number.
    /// </summary>
    /// <param name="number">The number to get the description for.</param>
    /// <param name="machineNumber">The machine number.</param>
    /// <returns>The description of the given number.</returns>
    [NotNull]
    private string GetDescription(int number, int machineNumber)
    {
      var variable = GetVariable(number);
      return GetDescription(variable, machineNumber);
    }

    private string GetDescription(string variablePart, int machineNumber)
    {
      // Example: machine number 5 and "TA1KR" give "$ET5_TA1KR".
      string variable = $"$ET{machineNumber}_{variablePart}";
      return string.Format(ResolveResource("FrameInfo"), variable);
    }

    /// <summary>
    /// Holds label factories for one model so UpdateCulture can rewrite its name and description in
    /// the new culture.
    /// </summary>
    private class CultureUpdater
    {
      public CultureUpdater([NotNull] PropertyViewModel model, [NotNull] Func<string> nameFunction, [NotNull] Func<string> descriptionFunction)
      {
        Model = model;
        NameFunction = nameFunction;
        DescriptionFunction = descriptionFunction;
      }

      [NotNull]
      private PropertyViewModel Model
      {
        get;
      }

      [NotNull]
      private Func<string> NameFunction
      {
        get;
      }

      [NotNull]
      private Func<string> DescriptionFunction
      {
        get;
      }

      public void Update()
      {
        Model.Name = NameFunction();
        Model.Description = DescriptionFunction();
      }
    }
  }
}
