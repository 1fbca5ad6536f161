/*
 * Builds an in-memory INI document with one section per external offset driver, named by its
 * instance name. Each section holds the axis, debug level, side-step direction and distance, point
 * of interest and software end barrier, and the document is saved to a given path. Numbers are
 * written with the invariant culture, so the decimal separator does not depend on the machine's
 * locale. Enum values are written as KRL enum literals prefixed with '#'.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.IniParser;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver.MdrJointOffsetIni
{
  public class MdrJointOffsetIniFile : IMdrJointOffsetIni
  {
    #region Constants

    public const string AxisName = "AXIS";

    public const string DebugLevelName = "DEBUG";

    public const string PointOfInterestName = "POI";

    public const string SideStepDirectionName = "SIDESTEP";

    public const string SideStepDistanceName = "SIDESTEP_DIST";

    public const string SweBarrierName = "SWE_BARRIER";

    #endregion

    #region Members

    private readonly IIniFile iniFile;
    /// <summary>
    /// Both maps cover only the listed enum values; SetDevice throws KeyNotFoundException for any
    /// other Sidestep or PointValues value.
    /// </summary>
    private readonly Dictionary<Sidestep, string> sideStepDirectioKrlEnums;
    private readonly Dictionary<PointValues, string> pointOfInterestToKrlEnums;

    #endregion

    #region Construction

    public MdrJointOffsetIniFile()
      : this(new IniFile())
    {
    }

    /// <summary>
    /// The parameterless constructor supplies a new IniFile; this one writes into the given
    /// instance.
    /// </summary>
    public MdrJointOffsetIniFile(IIniFile iniFile)
    {
      this.iniFile = iniFile;
      sideStepDirectioKrlEnums = new Dictionary<Sidestep, string>
                                 {
                                   { Sidestep.Neither, "#NEITHER" },
                                   { Sidestep.Minus, "#MINUS" },
                                   { Sidestep.Best, "#BEST" },
                                   { Sidestep.Plus, "#PLUS" }
                                 };
      pointOfInterestToKrlEnums = new Dictionary<PointValues, string>
                                  {
                                    { PointValues.Tcp, "#TCP" },
                                    { PointValues.Wrist, "#WRIST" },
                                    { PointValues.Flange, "#FLANGE" },
                                    { PointValues.Base, "#BASE" },
                                  };
    }
    #endregion

    #region Interface Members

    public void Save(string path)
    {
      iniFile.Save(path);
    }

    public void SetDevice(ExternalOffsetDriverInstance driver)
    {
      var driverSection = iniFile[driver.InstanceName];

      driverSection[AxisName] = driver.Axis.ToString(CultureInfo.InvariantCulture);
      driverSection[DebugLevelName] = driver.DebugLevel.ToString(CultureInfo.InvariantCulture);
      driverSection[SideStepDirectionName] = sideStepDirectioKrlEnums[driver.SideStepDirection];
      // "G" writes the general numeric form.
      driverSection[SideStepDistanceName] = driver.SideStepDistance.ToString("G", CultureInfo.InvariantCulture);
      driverSection[PointOfInterestName] = pointOfInterestToKrlEnums[driver.PointOfInterest];
      // "R" writes a round-trip form, so the barrier value parses back to the same number.
      driverSection[SweBarrierName] = driver.SoftwareEndBarrier.ToString("R", CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
