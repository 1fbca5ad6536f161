/*
 * Writes an external offset driver model into $config.dat as numbered joint devices and maps each
 * base index to its joint.
 */
using JetBrains.Annotations;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using System;
using System.Linq;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver.ConfigDat
{
  internal class ConfigDatUpdater
  {
    #region Member

    private readonly IConfigDat configDat;

    #endregion

    #region Construction

    public ConfigDatUpdater([NotNull] IConfigDat configDat)
    {
      if (configDat == null) throw new ArgumentNullException("configDat");
      this.configDat = configDat;
    }
    #endregion

    #region Methods

    public void Update(ExternalOffsetDriverModel driverModel)
    {
      configDat.UpdateJointDeviceIndexSize();
      configDat.UpdateJointDeviceSize();
      configDat.ClearExternalOffsetData();

      // Joints are numbered from 1 across all drivers, one per distinct offset within each driver.
      // For example, driver A with base offsets 10, 10, 20 and driver B with offset 10 give joint
      // 1 (A, 10, two indexes), joint 2 (A, 20) and joint 3 (B, 10).
      int joint = 1;
      foreach (var driver in driverModel.Drivers)
      {
        var offsetGroups = driver.Bases.GroupBy(b => b.Offset);
        foreach (var offsetGroup in offsetGroups)
        {
          var firstOfOffsetGroup = offsetGroup.First();
          // The axis is written one higher than the value the model stores.
          configDat.SetJointDevice(joint, driver.InstanceName, firstOfOffsetGroup.Offset, driver.Axis + 1);

          foreach (var offset in offsetGroup)
            configDat.SetJointDeviceIndex(offset.Index, joint);

          joint += 1;
        }
      }
    }

    #endregion
  }
}
