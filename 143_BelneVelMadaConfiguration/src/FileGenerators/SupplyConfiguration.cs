/*
 * Holds everything one supply-file generation needs: the connected machines, the controller
 * component and firmware version, and the electrical values read from them. It is filled by
 * GenerateMadaFile and passed unchanged to the version-specific Generate overrides.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;

namespace BelneVel.MadaConfiguration.FileGenerators
{
   public class SupplyConfiguration
   {
      public int BallastResistor { get; set; }
      /// <summary>
      /// May be null when the connected machines report no clocking voltage.
      /// </summary>
      public string ClockingVoltage { get; set; }
      public System.Version ControllerVersion { get; set; }
      public IEnumerable<IKinematicMachine> Machines { get; set; }
      public string SupplyType { get; set; }
      public int SupplyVoltage { get; set; }
      public IControllerComponent ControllerComponent { get; set; }
      public EnergySupplyType EnergySupplyType { get; set; }
   }
}
