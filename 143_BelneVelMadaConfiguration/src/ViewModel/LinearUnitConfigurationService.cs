using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Misc;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Reads linear unit masses and pedestal choices from the stored proposal and, when present, from
  /// the robot carried by the rail.
  /// </summary>
  public class LinearUnitConfigurationService : ILinearUnitConfigurationService
  {
    private const string SeriesParameterName = "Series";

    private readonly ILinearUnitConfigurationProposal configurationProposal;
    private readonly IMadaServices madaServices;
    private readonly string variationFilter;

    public LinearUnitConfigurationService(IKinematicMachine machine, IMadaServices madaServices)
    {
      Machine = machine;
      this.madaServices = madaServices;
      // The proposal is read once at construction; later changes to the stored data are not seen.
      configurationProposal = this.madaServices.ParametersFactory.GetParameters<ILinearUnitConfigurationProposal>(machine, this.madaServices.EnvironmentContext);
      ConnectedRobot = this.madaServices.GetConnectedKinematicMachine(machine);

      // Stays null when there is no connected robot or no Series property; HasRobot then reports
      // false.
      variationFilter = null;
      if (ConnectedRobot != null && ConnectedRobot.PropertiesRoot.Properties.Contains(SeriesParameterName))
      {
        IPropertyDescription prop = ConnectedRobot.PropertiesRoot.Properties[SeriesParameterName];
        if (prop != null)
        {
          // An empty series string also makes HasRobot false, while GetVariation then matches
          // every variation.
          variationFilter = prop.Value.ToString();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether [has robot].
    /// </summary>
    /// <value>
    ///   <c>true</c> if a robot is attached; otherwise, <c>false</c>.
    /// </value>
    public bool HasRobot => !string.IsNullOrEmpty(variationFilter);

    /// <summary>
    /// Gets a value indicating whether this instance supports carriage rotation.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance support carriage rotation; otherwise, <c>false</c>.
    /// </value>
    public bool SupportsCarriageRotation => !configurationProposal.SupportsCarriageRotation.Exists || configurationProposal.SupportsCarriageRotation.Value;

    /// <summary>
    /// Gets or sets the machine.
    /// </summary>
    internal IKinematicMachine Machine { get; }

    /// <summary>
    /// Creates a dynamic configuration with the values of the master config.
    /// </summary>
    /// <returns>The new configuration.</returns>
    public IExternalKinematicMachineParameters CreateConfiguration()
    {
      // Each call builds a new parameter object from storage; callers do not share one instance.
      return madaServices.ParametersFactory.GetParameters<IExternalKinematicMachineParameters>(Machine, madaServices.EnvironmentContext);
    }

    /// <summary>
    /// Gets the total geometry mass.
    /// </summary>
    /// <returns>Weight in kg</returns>
    public double GetTotalGeometryMass()
    {
      double sumWeight = 0;
      IExternalKinematicMachineParameters parameters = GetCurrentConfiguration();

      // Total = carriage + tender weights + base frame of the connected robot + pedestal; for
      // example 300 + 2 * 50 + 0 + 120 gives 520 kg.
      sumWeight += GetCarriageWeight();

      sumWeight += parameters.Tenders.Tenders.Sum(t => t.Weight.Value);

      // From firmware 8.5 the controller works out the base frame weight itself, so the robot is
      // left out here to avoid counting it twice.
      if (ConnectedRobot != null && !IsDeviceControllerWithAutomaticBaseFrameWeightCalculation())
      {
        sumWeight += GetWeightOfConnectedRobot();
      }

      if (parameters.Pedestal.Exists)
      {
        sumWeight += parameters.Pedestal.Value.Weight;
      }

      return sumWeight;
    }

    /// <summary>
    /// Gets the weight of connected robot.
    /// </summary>
    /// <returns>Weight in kg</returns>
    public float GetWeightOfConnectedRobot()
    {
      return madaServices.GetBaseFrameWeight(ConnectedRobot);
    }

    public IExternalKinematicMachineParameters GetCurrentConfiguration()
    {
      return CreateConfiguration();
    }

    /// <summary>
    /// Gets the pedestals.
    /// </summary>
    public IEnumerable<IPedestal> GetPedestals()
    {
      // Yields nothing when there is no proposal; otherwise only pedestals of variations that fit
      // the robot series.
      IEnumerable<IVariation> variations = GetVariation();

      if (variations == null)
      {
        yield break;
      }

      foreach (IVariation variation in variations)
      {
        foreach (IPedestal pedestal in variation.Pedestals)
        {
          yield return pedestal;
        }
      }
    }

    /// <summary>
    /// All known pedestals
    /// </summary>
    /// <returns>Enumerable of all pedestals</returns>
    public IEnumerable<IPedestal> GetAllPedestals()
    {
      return configurationProposal.Variations.SelectMany(variation => variation.Pedestals);
    }

    /// <summary>
    /// Gets the carriage weight.
    /// </summary>
    /// <returns>Weight in kg</returns>
    public float GetCarriageWeight()
    {
      return configurationProposal.CarriageWeight.Value;
    }

    /// <summary>
    /// Gets the tender carriage weight.
    /// </summary>
    /// <returns>Weight in kg</returns>
    public float GetTenderCarriageWeight()
    {
      return configurationProposal.TenderCarriageWeight.Value;
    }

    /// <summary>
    /// Gets the total additional load mass.
    /// </summary>
    /// <returns>Weight in kg</returns>
    public double GetTotalAdditionalLoadMass()
    {
      IExternalKinematicMachineParameters parameters = GetCurrentConfiguration();

      // Load mass counts only tender loads and the robot's load; carriage and pedestal weights are
      // geometry mass, not load.
      float weight = parameters.Tenders.Tenders.Sum(t => t.LoadWeight.Value);
      float robotWeight = parameters.Robot.Exists ? parameters.Robot.Value.LoadWeight : 0;

      return weight + robotWeight;
    }

    /// <summary>
    /// Returns true if configuration proposals injected were found
    /// </summary>
    /// <returns>Yes or No</returns>
    public bool HasConfigurationProposals()
    {
      // A proposal without a carriage weight counts as missing, even when the proposal object
      // exists.
      return configurationProposal != null && configurationProposal.CarriageWeight.Exists;
    }

    /// <summary>
    /// Gets the connected robot.
    /// </summary>
    /// <value>
    /// The connected robot.
    /// </value>
    protected IKinematicMachine ConnectedRobot { get; set; }

    /// <summary>
    /// Check if the cabinet is of device controller KR C4 S47 or later
    /// </summary>
    /// <returns>True if cabinet is as specified</returns>
    public bool IsDeviceControllerWithAutomaticBaseFrameWeightCalculation()
    {
      // Uses the connected robot's controller, or the rail's own controller when no robot is
      // connected; throws if that controller is null.
      IDeviceController dc = (ConnectedRobot != null) ? ConnectedRobot.Controller : Machine.Controller;
      if (dc == null)
      {
        throw new System.ArgumentException("Connected robot does not have a device controller");
      }

      VersionRangeParser rangeParser = new VersionRangeParser();
      // The range is open above, so any firmware from 8.5 on matches.
      return rangeParser.IsInRange(dc.GetFirmwareVersion(), "[8.5;");
    }

    private IEnumerable<IVariation> GetVariation()
    {
      // A variation matches when its series occurs, ignoring case, within the robot series; for
      // example "KR 16" matches a variation series of "kr 16".
      return configurationProposal?.Variations.Where(x => (variationFilter == null || variationFilter.ToLower()
                                                       .Contains(x.Series.Value.ToLower())));
    }
  }
}
