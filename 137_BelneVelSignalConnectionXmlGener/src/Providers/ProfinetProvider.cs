/*
 * Computes controller memory bit offsets for Profinet signals by laying out each device's input
 * and output images one after another. Devices are gathered by their ArId, and the indices are
 * visited in ascending order. The controller's own device stack is fixed at index 1 when the
 * process image type and UseDeviceStack allow it. For each device, the input image start, the
 * output image start and every channel's bit offset are recorded in dictionaries keyed by system
 * tag and channel path. Signals then get the image start for their direction plus their channel
 * offset, and user-defined signals are shifted by their distance from the original signal.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
  using Syritia.Fdt.Container;
  using Syritia.SignalConnection;
  using Common;
  using Common.KrcSpecific;
  using DocumentObjectModels.Profinet;
  using Jigfdt.Fdt100;
  using BelneVel.Dtms.Common;
  using BelneVel.Dtms.Common.Enums;
  using BelneVel.Dtms.Common.Interfaces.Profinet;
  using BelneVel.Dtms.Common.Xml;
  using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
  using FDTProfinetIOChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
  using System;
  using System.Collections.Generic;

  #region Methods

  /// <summary>
  /// Provides the bus addresses for all signals of a Profinet system.
  /// </summary>
  [System.CLSCompliant(false)]
  public class ProfinetProvider : IBusAddressProvider
  {
    #region Public Methods and Operators

    /// <summary>
    ///   Returns the absolute addresses of the signals in the Memory map of the robot controller.
    /// </summary>
    /// <returns>
    ///   The calculated absolute addresses of all signals.
    /// </returns>
    /// <param name="busInstance">The bus instance for which to retrieve the addresses.</param>
    /// <param name="xmlGeneration">The xml generation service.</param>
    public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
    {
      var processImageType = busInstance.ProcessImageType;
      var deviceDtms = new Dictionary<ushort, List<IDtmProxy>>();
      var localIndexes = new List<ushort>();

      // The controller is registered first, so a child device whose ArId is also 1 is appended to
      // the controller's list instead of starting a new entry.
      AddControllerDeviceAndIndex(busInstance, processImageType, deviceDtms, localIndexes);
      AddChildDevicesAndIndex(busInstance, processImageType, deviceDtms, localIndexes);

      var channelOffset = new Dictionary<string, ulong>();
      var inputOffsets = new Dictionary<string, ulong>();
      var outputOffsets = new Dictionary<string, ulong>();

      // Sorting makes the layout follow ascending ArId rather than discovery order; within one
      // ArId the DTMs keep the order in which they were added.
      localIndexes.Sort();
      // Version throws on text it cannot parse; the version only affects the image sizes of
      // device-stack DTMs.
      var controllerVersion = new Version(xmlGeneration.GetGenerationContext().DeviceController.FirmwareVersion);
      AddOffsets(localIndexes, deviceDtms, channelOffset, inputOffsets, controllerVersion, outputOffsets);

      var result = new Dictionary<IFdtSignal, IBusAddress>();

      // The stack's own signals are added under the same condition under which its offsets were
      // registered, so its system tag is present in the offset dictionaries.
      if (processImageType == ProcessImageType.DeviceStack || processImageType == ProcessImageType.Complete)
      {
        if (Extension.UseDeviceStack(busInstance.CommunicationDtm))
        {
          CalculateBusAddresses(xmlGeneration, busInstance, channelOffset, inputOffsets, outputOffsets, busInstance.CommunicationDtm, result);
        }
      }

      if (processImageType == ProcessImageType.Partial || processImageType == ProcessImageType.Complete)
      {
        foreach (var child in busInstance.CommunicationDtm.DtmChildren)
        {
          CalculateBusAddresses(xmlGeneration, busInstance, channelOffset, inputOffsets, outputOffsets, child, result);
        }
      }

      // Runs after all entries exist; CorrectEntry changes MemoryOffset through the stored
      // IBusAddress, so the values in result are updated in place.
      foreach (var entry in result)
      {
        CorrectEntry(entry);
      }

      return result;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Records each non-subtopology channel's bitOffset under its channel path. The first value
    /// seen for a path wins, and it is narrowed to 16 bits before being stored.
    /// </summary>
    private static void AddChannelOffset(IDictionary<string, ulong> channelOffset, IDtmChannel channelCollection)
    {
      foreach (IFdtChannel fdtChannel in channelCollection.GetChannels())
      {
        if (fdtChannel is IFdtChannelSubTopology)
          continue;

        var channelParameter = FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot.Parse(fdtChannel.GetChannelParameters("FDT", "dfc98364-dab8-493b-bb92-23b3f92febcd"));
        var channelPath = fdtChannel.GetChannelPath();
        if (!channelOffset.ContainsKey(channelPath))
        {
          channelOffset.Add(channelPath, (ushort)channelParameter.FDTChannel.IODataAddress.bitOffset);
        }
      }
    }

    /// <summary>
    /// Only for Partial and Complete: the children of the first network child are grouped by the
    /// ArId variable read from their DTM, and each new ArId is added to localIndexes once.
    /// </summary>
    private static void AddChildDevicesAndIndex(IBusInstance busInstance, ProcessImageType processImageType, IDictionary<ushort, List<IDtmProxy>> deviceDtms, ICollection<ushort> localIndexes)
    {
      switch (processImageType)
      {
        case ProcessImageType.Partial:
        case ProcessImageType.Complete:
          var networkChildren = busInstance.CommunicationDtm.Children;
          if (networkChildren.Count == 0)
            return;

          foreach (IDtmProxy child in networkChildren[0].Children)
          {
            // ReSharper disable once PossibleNullReferenceException
            var deviceIndex = (ushort)((IDtm)child.EncapsulatedObject).GetVariable("ArId", typeof(ushort));

            if (!deviceDtms.ContainsKey(deviceIndex))
            {
              localIndexes.Add(deviceIndex);
              deviceDtms.Add(deviceIndex, new List<IDtmProxy>());
            }

            deviceDtms[deviceIndex].Add(child);
          }

          break;
      }
    }

    private static void AddControllerDeviceAndIndex(IBusInstance busInstance, ProcessImageType processImageType, IDictionary<ushort, List<IDtmProxy>> deviceDtms, ICollection<ushort> localIndexes)
    {
      if (processImageType != ProcessImageType.DeviceStack && processImageType != ProcessImageType.Complete)
      {
        return;
      }

      if (!Extension.UseDeviceStack(busInstance.CommunicationDtm))
      {
        return;
      }

      deviceDtms.Add(1, new List<IDtmProxy> { busInstance.CommunicationDtm });
      localIndexes.Add(1);
    }

    /// <summary>
    /// Adds the offsets.
    /// </summary>
    /// <param name="localIndexes">the local indexes.</param>
    /// <param name="deviceDtms">The device DTMs.</param>
    /// <param name="channelOffset">The channel offset.</param>
    /// <param name="inputOffsets">The input offsets.</param>
    /// <param name="controllerVersion">The controller version.</param>
    /// <param name="outputOffsets">The output offsets.</param>
    private static void AddOffsets(IEnumerable<ushort> localIndexes, IDictionary<ushort, List<IDtmProxy>> deviceDtms, IDictionary<string, ulong> channelOffset, IDictionary<string, ulong> inputOffsets, Version controllerVersion, IDictionary<string, ulong> outputOffsets)
    {
      // Running bit position shared across all devices; each device contributes its input image,
      // then its output image, then an 8-bit gap.
      ulong currentBusOffset = 0;

      foreach (var localIndex in localIndexes)
      {
        foreach (var dtm in deviceDtms[localIndex])
        {
          // DTMs that are not channels get no offsets, so no system tag is recorded for them.
          var dtmChannel = dtm.EncapsulatedObject as IDtmChannel;
          if (dtmChannel != null)
          {
            AddChannelOffset(channelOffset, dtmChannel);

            // For example, a first device with 16 input and 8 output bits gets input start 0 and
            // output start 16, and the next device starts at 16 + 8 + 8 = 32.
            inputOffsets.Add(dtm.SystemTag, currentBusOffset);
            currentBusOffset += GetProfinetOffsets(dtm, true, controllerVersion);

            outputOffsets.Add(dtm.SystemTag, currentBusOffset);
            currentBusOffset += GetProfinetOffsets(dtm, false, controllerVersion);

            // Skip gap between images on bus. 
            currentBusOffset += 8;
          }
        }
      }
    }

    /// <summary>
    /// Corrects the bus addresses of child signals that have been merged in a user defined signal.
    /// The user defined signal spans several slots in the process image. A term has to be added do the address of the input variable in order 
    /// to correct the logical offset.
    /// </summary>
    /// <param name="entry">Pair of signal and bus address.</param>
    private static void CorrectEntry(KeyValuePair<IFdtSignal, IBusAddress> entry)
    {
      // Adds the signal's own offset minus its original signal's offset: for 24 and 16 the memory
      // offset grows by 8. Signals that are not user-defined are left unchanged.
      var signal = entry.Key;
      var userSignal = signal as IUserDefinedFdtSignal;
      if (userSignal != null)
      {
        entry.Value.MemoryOffset += (ulong)(signal.Address.TotalBitOffset - userSignal.OriginalSignal.Address.TotalBitOffset);
      }
    }

    /// <summary>
    /// Chooses a fixed image size by firmware threshold from newest down, and from 8.6.0 on also by
    /// whether the mode is one of the two listed. For example, 8.6.x with NoProfiSafe gives 2184,
    /// and below 8.5.0 the result is 2168. A two-part version such as 8.7 compares below 8.7.0
    /// because its missing build part counts as lower.
    /// </summary>
    private static ulong GetOffset(Version controllerVersion, ProfiSafeMode profiSafeMode)
    {
      if (controllerVersion >= new Version("8.7.0"))
      {
        if (profiSafeMode == ProfiSafeMode.Profisafe2V2NoDiagnosis ||
            profiSafeMode == ProfiSafeMode.Profisafe2V2PdDiagnosisAndPdDiag)
        {
          return 2216;
        }

        return 2208;
      }

      if (controllerVersion >= new Version("8.6.0"))
      {
        if (profiSafeMode == ProfiSafeMode.Profisafe2V2NoDiagnosis ||
            profiSafeMode == ProfiSafeMode.Profisafe2V2PdDiagnosisAndPdDiag)
        {
          return 2192;
        }

        return 2184;
      }

      if (controllerVersion >= new Version("8.5.0"))
      {
        return 2184;
      }

      return 2168;
    }

    private static ulong GetProfinetOffsets(IDtmProxy deviceDtm, bool isInput, Version controllerVersion)
    {
      // A device stack returns the same size for input and output, so AddOffsets advances by it
      // twice.
      if (Extension.UseDeviceStack(deviceDtm))
      {
        var profiSafeMode = GetProfiSafeMode(deviceDtm);
        var resultOffset = GetOffset(controllerVersion, profiSafeMode);
        return resultOffset;
      }

      var dtmChannel = deviceDtm.EncapsulatedObject as IDtmChannel;
      if (dtmChannel == null)
      {
        throw new ArgumentNullException("dtmChannel");
      }

      var offsets = new Dictionary<ushort, ulong>();

      foreach (IFdtChannel fdtChannel in dtmChannel.GetChannels())
      {
        if (fdtChannel is IFdtChannelSubTopology)
          continue;

        var channelParameter = FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot.Parse(fdtChannel.GetChannelParameters("FDT", "dfc98364-dab8-493b-bb92-23b3f92febcd"));

        // Only channels of the requested direction count, and their bit lengths are summed per
        // slot number.
        if (isInput == (channelParameter.FDTChannel.fdt_signalType == FDTDataTypesSchema.signalType.Input))
        {
          var key = channelParameter.FDTChannel.slotNumber;
          if (!offsets.ContainsKey(key))
          {
            offsets.Add(key, 0UL);
          }

          offsets[key] += channelParameter.FDTChannel.bitLength;
        }
      }

      ulong offset = 0;

      foreach (var bitValue in offsets.Values)
      {
        // Each slot total is rounded up to whole bytes before adding: slots of 7 and 12 bits give
        // 8 + 16 = 24.
        offset += (bitValue + 7UL) & ~7UL;
      }

      return offset;
    }

    private static ProfiSafeMode GetProfiSafeMode(IDtmProxy deviceDtm)
    {
      // A missing link in this chain or an absent IProfiSafe service falls back to NoProfiSafe.
      var profiSafe = deviceDtm?.SyritiaFdtContainer?.Site?.GetService(typeof(IProfiSafe)) as IProfiSafe;
      var result = profiSafe?.GetProfiSafeMode(deviceDtm.SyritiaFdtContainer) ?? ProfiSafeMode.NoProfiSafe;
      return result;
    }

    private void CalculateBusAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance, IDictionary<string, ulong> channelOffset, IDictionary<string, ulong> inputOffsets,
      IDictionary<string, ulong> outputOffsets, IDtmProxy dtm, Dictionary<IFdtSignal, IBusAddress> result)
    {
      // The indexers throw KeyNotFoundException when the DTM's system tag or the signal's channel
      // path was not registered by AddOffsets, and Add throws for a signal already added by an
      // earlier call.
      foreach (var signal in xmlGeneration.GetSignals(dtm))
      {
        result.Add(signal, new BusAddress
        {
          Direction = signal.IOType,
          BitLength = (ushort)signal.GetBitWidth(),
          MemoryOffset = signal.IOType == IOType.Input
            ? inputOffsets[dtm.SystemTag] + channelOffset[signal.ChannelPath]
            : outputOffsets[dtm.SystemTag] + channelOffset[signal.ChannelPath],
          Owner = busInstance
        });
      }
    }

    #endregion
  }
}

  #endregion
