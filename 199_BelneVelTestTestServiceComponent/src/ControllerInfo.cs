/*
 * Data contract that carries one controller across the service boundary: its identity and naming,
 * base address, firmware, serial number and supply voltage, plus its external files, option
 * packages and team.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class ControllerInfo
{
  [DataMember]
  public string BaseAddress { get; set; }

  [DataMember]
  public string ControllerType { get; set; }

  [DataMember]
  public string Description { get; set; }

  [DataMember]
  public string DisplayName { get; set; }

  /// <summary>
  /// Nothing here creates ExternalFiles or Options, so both stay null until they are assigned.
  /// </summary>
  [DataMember]
  public List<ExternalFile> ExternalFiles { get; set; }

  [DataMember]
  public string FirmwareVersion { get; set; }

  [DataMember]
  public string Identifier { get; set; }

  [DataMember]
  public int Index { get; set; }

  /// <summary>
  /// This per-controller flag and CellInfo.ActiveController are separate members, and nothing in
  /// these classes keeps them in step.
  /// </summary>
  [DataMember]
  public bool IsActiveController { get; set; }

  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public List<OptionDescription> Options { get; set; }

  [DataMember]
  public string SerialNumber { get; set; }

  [DataMember]
  public int SupplyVoltage { get; set; }

  [DataMember]
  public TeamInfo Team { get; set; }
}
