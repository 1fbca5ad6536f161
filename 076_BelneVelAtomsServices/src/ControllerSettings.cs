/*
 * Holds the supply voltage lists for one controller type. Every list starts empty, and
 * ControllerSettingsProvider appends the parsed configuration values to them.
 */
using System.Collections.Generic;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices
{
  public class ControllerSettings
  {
    public ControllerSettings()
    {
      SupportedSupplyVoltages = new List<int>();
      SupportedNominalAcSupplyVoltages = new List<int>();
      SupportedNominalDcSupplyVoltages = new List<int>();
      MinDcNominalSupplyVoltages = new List<int>();
      MaxDcNominalSupplyVoltages = new List<int>();
    }

    /// <summary>
    /// Builds a new instance on each access, so one caller's changes never reach another caller.
    /// </summary>
    public static ControllerSettings Empty => new ControllerSettings();

    public List<int> MaxDcNominalSupplyVoltages { get; }

    public List<int> MinDcNominalSupplyVoltages { get; }

    public List<int> SupportedNominalAcSupplyVoltages { get; set; }

    public List<int> SupportedNominalDcSupplyVoltages { get; set; }

    public List<int> SupportedSupplyVoltages { get; set; }
  }
}
