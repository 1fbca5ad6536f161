/*
 * Decides which team controllers need their $config.dat imported and runs a ConfigDatExtractor for
 * each of them. Update clears the per-run extractor and safety-tree maps, then enumerates
 * GetControllersToUpdate. That enumeration compares checksums, keeps the latest checksum per
 * controller, and registers an extractor for every controller it yields. ImportConfigDat then runs
 * the extractors, unless tool code generation is enabled and the firmware is 8.3 or later, and
 * writes all collected messages at the end.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Configuration;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RoboTeam.CodeGeneration;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.ModelUpdate;
using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

namespace BelneVel.RoboTeam.ModelUpdate
{
  [PublicAPI]
  public class ModelUpdater
  {
    /// <summary>
    /// Filled only while GetControllersToUpdate is being enumerated; ImportConfigDat reads its
    /// extractors by controller.
    /// </summary>
    private readonly Dictionary<IDeviceController, ConfigDatExtractor> configDats;
    /// <summary>
    /// Per controller, maps a file path to the checksum seen on the last check. This map is kept
    /// across Update calls so that changes can be detected.
    /// </summary>
    private readonly Dictionary<IDeviceController, Dictionary<string, byte[]>> fileChecksums;
    private readonly IObjectStore objectStore;
    private readonly Dictionary<IRobotsNetwork, ISafetyTree> safetyTrees;
    private ICell cell;
    private IMeasurementDataAccessorFactory dataAccessorFactory;
    private bool disposed;
    private ExternalFileHelper externalFileHelper;
    private Dictionary<IKinematicMachine, IDeviceController> kinMachinToControllerMap;
    public ISafetyTreeProvider SafetyTreeProvider { get; set; }

    #region Constructors

    public ModelUpdater(ICell cell, IObjectStore objectStore, IMeasurementDataAccessorFactory dataAccessorFactory)
    {
      this.cell = cell;
      this.objectStore = objectStore;
      this.dataAccessorFactory = dataAccessorFactory;

      configDats = new Dictionary<IDeviceController, ConfigDatExtractor>();
      safetyTrees = new Dictionary<IRobotsNetwork, ISafetyTree>();
      fileChecksums = new Dictionary<IDeviceController, Dictionary<string, byte[]>>();
      externalFileHelper = new ExternalFileHelper(objectStore);
    }
    #endregion

    #region Public API

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    internal void Update(bool forceUpdate)
    {
      // we have to clean up first
      configDats.Clear();
      safetyTrees.Clear();

      // Copying the results into a list runs the whole enumeration first. Every checksum is
      // therefore stored and every extractor registered in configDats before ImportConfigDat looks
      // them up.
      List<IDeviceController> updateDevices =
        new List<IDeviceController>(GetControllersToUpdate(forceUpdate));

      ImportConfigDat(updateDevices);
      
    }


    /// <summary>
    /// The disposed flag is checked only when disposing is true, so a second Dispose() call returns
    /// early.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (disposed)
          return;

        this.disposed = true;

        this.cell = null;

        configDats.Clear();
        safetyTrees.Clear();
        fileChecksums.Clear();

        if (kinMachinToControllerMap != null)
        {
          kinMachinToControllerMap.Clear();
          kinMachinToControllerMap = null;
        }

        externalFileHelper = null;
        dataAccessorFactory = null;

      }
    }
    #endregion

    #region Private helper methods

    /// <summary>
    /// Compares the two arrays byte by byte. Arrays of different lengths never match; arrays of
    /// equal length match only when every byte is the same.
    /// </summary>
    private static bool MatchChecksums(byte[] hashValue1, byte[] hashValue2)
    {
      if (hashValue1.Length != hashValue2.Length)
        return false;

      for (int i = 0; i < hashValue1.Length; i++)
      {
        if (hashValue1[i] != hashValue2[i])
          return false;
      }

      return true;
    }

    private IEnumerable<IDeviceController> GetControllersToUpdate(bool forceUpdate)
    {
      foreach (IDeviceController deviceController in cell.DeviceControllers)
      {
        // Controllers that have no Team are never updated, and their checksums are not stored.
        if (deviceController.Team == null)
          continue;

        // A forced update yields every team controller and records its current checksum.
        if (forceUpdate)
        {
          StoreChecksum(deviceController, externalFileHelper.CalculateChecksum(ConfigDatExtractor.ConfigDatPath, deviceController));
          ConfigDatExtractor ce = new ConfigDatExtractor(deviceController, objectStore, dataAccessorFactory.GetDataAccessor(deviceController));
          configDats.Add(deviceController, ce);
          
          yield return deviceController;
        }
        else
        {
          byte[] fileChecksum = externalFileHelper.CalculateChecksum(ConfigDatExtractor.ConfigDatPath, deviceController);
          // A controller is yielded only when an earlier checksum exists and differs from the new
          // one. On the first check there is no earlier value, so the controller is not imported;
          // the checksum is only stored for the next comparison.
          if (fileChecksums.ContainsKey(deviceController) &&
              fileChecksums[deviceController].ContainsKey(ConfigDatExtractor.ConfigDatPath) &&
              !MatchChecksums(fileChecksum, fileChecksums[deviceController][ConfigDatExtractor.ConfigDatPath]))
          {
            ConfigDatExtractor ce = new ConfigDatExtractor(deviceController, objectStore, dataAccessorFactory.GetDataAccessor(deviceController));
            configDats.Add(deviceController, ce);
            
            yield return deviceController;
          }
          // Runs after the yield, so the new checksum is stored once the consumer asks for the
          // next item. This happens whether or not the controller was yielded.
          StoreChecksum(deviceController, fileChecksum);
        }
      }
    }

    /// <summary>
    /// The checksum is stored under ConfigDatPath, and a later call replaces the earlier value.
    /// </summary>
    private void StoreChecksum(IDeviceController deviceController, byte[] checksum)
    {
      if (!fileChecksums.ContainsKey(deviceController))
        fileChecksums[deviceController] = new Dictionary<string, byte[]>();
      fileChecksums[deviceController][ConfigDatExtractor.ConfigDatPath] = checksum;
    }

    private void ImportConfigDat(IEnumerable<IDeviceController> deviceControllers)
    {
      RoboTeamBuildMessageHandler mh = new RoboTeamBuildMessageHandler();
      foreach (IDeviceController deviceController in deviceControllers)
      {
        Version firmwareVersion = new Version(deviceController.FirmwareVersion);
        // For example, with the flag on, firmware "8.2" compares below 8.3 and is still extracted,
        // while "8.3.1" is skipped.
        bool useToolGeneration = AppSettings.Flag("UseToolCodegeneration") && firmwareVersion >= new Version(8,3);

        if(!useToolGeneration)
          configDats[deviceController].ExtractData(mh);
      }
      // Messages from all controllers are gathered in one handler and written once, after the
      // whole loop has finished.
      mh.WriteMessages();
    }

    #endregion
  }
}
