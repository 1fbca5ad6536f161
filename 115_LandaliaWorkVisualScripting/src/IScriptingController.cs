/*
 * Controller exposed to scripts: identity, address, display name and firmware, electrical
 * settings, and I/O size. It also gives access to its components, devices, machines, options, user
 * texts and file system, plus activation, code generation and self-removal.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingController : IScriptingObject
  {
    string Address { get; set; }

    IScriptingComponentCollection Components { get; }

    IScriptingDevicesCollection Devices { get; }

    string DisplayName { get; set; }

    ScriptingEnergySupplyType EnergySupplyType { get; set; }

    IScriptingFileSystem FileSystem { get; }

    string FirmwareVersion { get; set; }

    string Identifier { get; }

    int InputOutputSize { get; set; }

    IScriptingMachinesCollection Machines { get; }

    int MaximumDcSupplyVoltage { get; set; }

    int MinimalDcSupplyVoltage { get; set; }

    /// <summary>
    /// Nominal and supply voltages are nullable, unlike the minimal and maximum DC supply voltages.
    /// </summary>
    int? NominalVoltage { get; set; }

    IControllerOptionsScripting Options { get; }

    int? SupplyVoltage { get; set; }

    IUserTextScripting UserTexts { get; }

    void Activate();

    List<string> AvailableFirmwareVersions();

    void Deactivate();

    void GenerateCode();

    /// <summary>
    /// The bool overload takes a suppressRuleValidation flag.
    /// </summary>
    void GenerateCode(bool suppressRuleValidation);

    void Remove();
  }
}
