namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
  using Syritia.Fdt.Container;
  using DocumentObjectModels.Interbus;
  using Common;
  using Common.KrcSpecific;
  using System;
  using System.Collections.Generic;

  #region Methods

  /// <summary>
  /// Interbus provider: devices are laid out in DtmChildren order, with separate running bit
  /// offsets for inputs and outputs. All output addresses are then shifted in memory so they sit
  /// behind the input block.
  /// </summary>
  [System.CLSCompliant(false)]
  public class InterbusProvider : IBusAddressProvider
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
      // Offsets are in bits throughout. Byte offsets read from a device are shifted left by 3
      // (byte 5 becomes bit 40).
      ulong inputBitOffsetTotal = 0;
      ulong outputBitOffsetTotal = 0;
      ulong minOutputBitOffset = 0;
      var deviceMemberAddresses = new List<IDictionary<IFdtSignal, IBusAddress>>();

      // Order matters: each device starts where the previous one ended, unless it carries its own
      // byte offset.
      foreach (var child in busInstance.CommunicationDtm.DtmChildren)
      {
        var localStart = (ulong)child.GetInputByteOffset() << 3;
        var localEnd = (ulong)child.GetOutputByteOffset() << 3;
        // A nonzero byte offset on the device replaces the running total. A zero offset means
        // "continue after the previous device".
        if (localStart != 0)
        {
          inputBitOffsetTotal = localStart;
        }

        if (localEnd != 0)
        {
          outputBitOffsetTotal = localEnd;
        }

        var inputDeviceLength = GetDeviceBitLength(xmlGeneration, child, Syritia.SignalConnection.IOType.Input);
        var outputDeviceLength = GetDeviceBitLength(xmlGeneration, child, Syritia.SignalConnection.IOType.Output);

        // AlignBits is only called after the running totals are updated. It returns 0 for
        // explicitly placed devices, so those are never shifted.
        inputBitOffsetTotal += AlignBits(localStart, inputBitOffsetTotal, inputDeviceLength);
        outputBitOffsetTotal += AlignBits(localEnd, outputBitOffsetTotal, outputDeviceLength);

        var memberAddresses = new Dictionary<IFdtSignal, IBusAddress>();

        foreach (var signal in xmlGeneration.GetSignals(child))
        {
          // A signal's own offset inside the device is added to that device's start in its
          // direction.
          var busOffset = (ulong)signal.Address.TotalBitOffset + (signal.IOType == Syritia.SignalConnection.IOType.Input ? inputBitOffsetTotal : outputBitOffsetTotal);
          var length = (ushort)signal.GetBitWidth();
          if (signal.IOType == Syritia.SignalConnection.IOType.Input)
          {
            // This tracks the highest end bit of any input. That end bit sets where the output
            // block begins in memory.
            minOutputBitOffset = Math.Max(minOutputBitOffset, busOffset + length);
          }

          memberAddresses.Add(signal, new BusAddress
          {
            BusOffset = busOffset,
            MemoryOffset = busOffset,
            BitLength = length,
            Direction = signal.IOType,
            Owner = busInstance,
          });
        }

        deviceMemberAddresses.Add(memberAddresses);
        // Device length is the highest end bit of its signals, so gaps before the first signal
        // count as part of the device.
        inputBitOffsetTotal += inputDeviceLength;
        outputBitOffsetTotal += outputDeviceLength;
      }

      // In the Interbus memory map, the output block starts at the next 2-byte boundary after the input block.
      if (minOutputBitOffset % 16 != 0)
      {
        // Example: inputs ending at bit 40 are rounded up to 48.
        minOutputBitOffset += 16 - minOutputBitOffset % 16;
      }

      var finalResult = new Dictionary<IFdtSignal, IBusAddress>();

      foreach (var memberAddresses in deviceMemberAddresses)
      {
        // BusAddress instances are mutated in place. MemoryOffset moves by the input block size,
        // while BusOffset keeps the bus-relative value.
        foreach (BusAddress busAddress in memberAddresses.Values)
        {
          if (busAddress.Direction == Syritia.SignalConnection.IOType.Output)
          {
            busAddress.MemoryOffset += minOutputBitOffset;
          }
        }

        foreach (var signal in memberAddresses.Keys)
        {
          // Add throws if the same signal appears under two devices.
          finalResult.Add(signal, memberAddresses[signal]);
        }
      }

      return finalResult;
    }

    #endregion

    /// <summary>
    ///   Aligns the zero-based starting byte index of a device to a 2-Byte boundary in the input memory of the Interbus.
    /// </summary>
    /// <param name="bitOffset">The starting bit index of the device input memory given in the MM.</param>
    /// <param name="bitBusOffset">The zero-based input memory offset of the device in the bus.</param>
    /// <param name="deviceBitLength">The device input bit length.</param>
    /// <returns>
    ///   The aligned input offset value.
    /// </returns>
    private static ulong AlignBits(ulong bitOffset, ulong bitBusOffset, ulong deviceBitLength)
    {
      // An explicit start offset from the device is used as given, so no padding is added.
      if (bitOffset != 0)
      {
        return 0;
      }

      // This is the position within the current 16-bit word, not a byte count. For example, a
      // total of 40 gives 8.
      var byteBusOffset = bitBusOffset % 16;

      if (byteBusOffset == 0)
      {
        return 0;
      }

      // A device that fits into the rest of the current word stays packed. Padding is added only
      // when the device would straddle the boundary. Example: at 8 with a length of 12, 6 bits are
      // returned.
      if (byteBusOffset + deviceBitLength <= 16)
      {
        return 0;
      }

      return 16 - byteBusOffset;
    }

    private static ulong GetDeviceBitLength(IXmlGenerationService xmlGeneration, IDtmProxy dtm, Syritia.SignalConnection.IOType ioType)
    {
      ulong deviceBitLength = 0;

      foreach (var signal in xmlGeneration.GetSignals(dtm))
      {
        if (signal.IOType != ioType)
        {
          continue;
        }

        // Length is the furthest end bit of the signals in the given direction, or 0 if the device
        // has none.
        deviceBitLength = Math.Max(deviceBitLength, (ulong)signal.Address.TotalBitOffset + (ulong)signal.GetBitWidth());
      }

      return deviceBitLength;
    }
  }

  #endregion
}
