/*
 * Looks up MADA parameters by name or by group. The source is either a parameter collection passed
 * in by the caller or one of four levels chosen by MadaLevel.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  /// <summary>
  /// Selects the level at which a lookup happens, from the whole machine down to the servo.
  /// </summary>
  public enum MadaLevel
  {
    KinematicMachine,
    Joint,
    Drive,
    Servo
  }

  public interface IMadaParameterProvider
  {
    INamedDomainObject DomainObject { get; set; }

    IMadaParameter GetMadaByName(IEnumerable<IMadaParameter> madaParameters, string madaName);

    IEnumerable<IMadaParameter> GetMadaParameterGroup(IEnumerable<IMadaParameter> madaParameters, string groupName);

    /// <summary>
    /// The MadaLevel overloads take no collection.
    /// </summary>
    IMadaParameter GetMadaByName(MadaLevel madaLevel, string madaName);

    IEnumerable<IMadaParameter> GetMadaParameterGroup(MadaLevel madaLevel, string groupName);

    /// <summary>
    /// The value comes back as a string, and any parsing is left to the caller.
    /// </summary>
    string GetValue(MadaLevel madaLevel, string madaName);

    /// <summary>
    /// Adds a group name to narrow the lookup.
    /// </summary>
    string GetValue(MadaLevel madaLevel, string madaName, string groupName);

    /// <summary>
    /// Lets callers test whether a parameter exists before reading it with GetValue.
    /// </summary>
    bool ParameterExists(MadaLevel madaLevel, string madaName);

    bool ParameterExists(MadaLevel madaLevel, string madaName, string groupName);
  }
}
