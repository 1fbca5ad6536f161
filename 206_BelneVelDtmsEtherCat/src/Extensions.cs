/*
 * Collects helper and extension methods used across the EtherCAT DTM. They cover bit and byte
 * conversions for frame data, a reversible escaping of names that contain brackets, dots and
 * underscores, and null-tolerant lookups into DTM parameter trees for EtherCAT parameters, device
 * identity and vendor-specific sections. A configuration file located next to the assembly is
 * loaded lazily and cached in static state shared by every caller. The last pair of methods turns
 * an incoming communication request into an error response of the matching type, reusing the
 * request's communication reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.Configuration;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.DeviceModel;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATScanIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.EtherCat
{
  /// <summary>
  /// Some extensions.
  /// </summary>
  internal static class Extensions
  {
    #region WriteFSoESlaveAddressSupported

    /// <summary>
    /// Walks the vendor-specific mailbox settings with null-conditional access; a null device or
    /// any missing level yields null, which the comparison with true turns into false.
    /// </summary>
    public static bool IsWriteFSoESlaveAddressSupported(this Device device)
    {
        return device?.VendorSpecific?.BelneVel?.Mailbox?.WriteFSoESlaveAddressSupported == true;
    }

    #endregion

    #region SubArray

    /// <summary>
    /// Sub array.
    /// </summary>
    /// <param name="array">Array</param>
    /// <param name="startIndex">Startindex.</param>
    /// <param name="length">Length.</param>
    /// <returns></returns>
    public static byte[] Subarray(this byte[] array, int startIndex, int length)
    {
      // Array.Copy throws when startIndex plus length runs past the end of the source; a length of
      // zero returns an empty array.
      byte[] result = new byte[length];
      Array.Copy(array, startIndex, result, 0, length);
      return result;
    }

    #endregion

    #region Bit helper

    /// <summary>
    /// Reverses the bit order inside each 8-bit group while keeping the groups in place, e.g. the
    /// group 1,0,0,0,0,0,0,0 becomes 0,0,0,0,0,0,0,1. The inner loop touches index i+7, so Length
    /// must be a multiple of 8 or the last group reads past the end.
    /// </summary>
    public static void SwapBitsOfBytes(this System.Collections.BitArray array)
    {
        for (int i = 0; i < array.Length; i += 8)
        {
            // swap bits in other direction to fit to ethercat frame
            for (int j = 0; j < 4; j++)
            {
                bool b = array[i + j];
                array[i + j] = array[i + 7 - j];
                array[i + 7 - j] = b;
            }
        }
    }

    /// <summary>
    /// Reverses the whole array end to end; for Length 5 positions 0 and 4 swap, then 1 and 3, and
    /// the middle bit stays where it is.
    /// </summary>
    public static void Swap(this System.Collections.BitArray array)
    {
        for (int i = 0; i < array.Length / 2; i++)
        {
            bool b = array[i];
            array[i] = array[array.Length - 1 - i];
            array[array.Length - 1 - i] = b;
        }
    }

    /// <summary>
    /// Convert bit array to byte array.
    /// </summary>
    /// <param name="array">Bit array.</param>
    /// <returns></returns>
    public static byte[] ToByteArray(this System.Collections.BitArray array)
    {
      // The result has Length/8 bytes, so Length is expected to be a multiple of 8;
      // BitArray.CopyTo puts bit 0 into the lowest bit of byte 0.
      byte[] result = new byte[array.Length / 8];
      array.CopyTo(result, 0);
      return result;
    }

    #endregion

    #region Escape

    /// <summary>
    /// Escape name.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <returns></returns>
    public static string Escape(this string name)
    {
      // Null passes through unchanged, in both Escape and Unescape.
      if (name == null)
        return null;

      StringBuilder sb = new StringBuilder();
      string nameToEscape = name;
      // Each of the four special characters becomes a two-character sequence starting with an
      // underscore. Underscore itself is doubled so that Unescape can tell a literal underscore
      // from an escape; e.g. a[1].b_c becomes a_(1_)_:b__c.
      foreach (var ch in nameToEscape)
      {
        switch (ch)
        {
          case '[':
            sb.Append("_(");
            continue;
          case '.':
            sb.Append("_:");
            continue;
          case ']':
            sb.Append("_)");
            continue;
          case '_':
            sb.Append("__");
            continue;
          default:
            sb.Append(ch);
            break;
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Unescape name.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <returns></returns>
    public static string Unescape(this string name)
    {
      if (name == null)
        return null;

      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < name.Length; i++)
      {
        // Every underscore starts a two-character sequence; the pre-increment consumes the
        // following character so the loop does not process it a second time.
        if (name[i] == '_')
        {
          switch (name[++i])
          {
            case '(':
              sb.Append('[');
              continue;
            case ')':
              sb.Append(']');
              continue;
            case '_':
              sb.Append('_');
              continue;
            case ':':
              sb.Append('.');
              continue;
            default:
              // An underscore followed by any other character throws here, and a trailing
              // underscore makes name[++i] read past the end and throw IndexOutOfRangeException.
              throw new InvalidOperationException();
          }
        }
        else
          sb.Append(name[i]);
      }
      return sb.ToString();
    }

    #endregion

    #region AddIfNotNull

    public static bool AddIfNotNullAndNotContained<T>(this IList<T> list, T data) where T : class
    {
        // Duplicates are found with the list's Contains, i.e. by element equality; the return
        // value tells whether the item was actually added.
        if (data != null && !list.Contains(data))
        {
            list.Add(data);
            return true;
        }
        return false;
    }

    public static void AddImageFile(this IList<string> list, IImageProvider imageProvider)
    {
        if (imageProvider != null)
        {
            // A null ImageFile, or a file name already in the list, is skipped, so repeated
            // providers contribute each path once.
            list.AddIfNotNullAndNotContained(imageProvider.ImageFile);
        }
    }

    public static void AddImageFiles<T>(this IList<string> list, IEnumerable<T> imageProviders) where T: IImageProvider
    {
        if (imageProviders != null)
        {
            // A null sequence is ignored, and null providers inside it are skipped by
            // AddImageFile.
            foreach (var imageProvider in imageProviders)
                list.AddImageFile(imageProvider);
        }
    }

    #endregion

    #region GetEtherCatMasterCycleTime

    /// <summary>
    /// Get ethercat master cycle time.
    /// </summary>
    /// <param name="etherCatMasterDtm">EtherCat master DTM.</param>
    /// <returns></returns>
    public static uint GetEtherCatMasterCycleTime(this IDtm etherCatMasterDtm)
    {
      // Reads the master DTM's CycleTime variable as a uint; when the DTM returns null, the fixed
      // default below is used instead.
      object variable = etherCatMasterDtm.GetVariable("CycleTime", typeof(uint));
      if (variable == null)
        return 4000000;

      // Unboxing throws InvalidCastException if the returned object is not a uint.
      return (uint)variable;
    }

    #endregion

    #region Configuration

    /// <summary>
    /// Set once by the static constructor and used by EthercatConfigurationFile, so the
    /// configuration file is resolved next to the loaded assembly rather than in the process's
    /// current directory.
    /// </summary>
    public static string WorkingDirectory { get; private set; }

    static Extensions()
    {
        // Assembly.Location is the full path of the assembly file; GetDirectoryName strips the
        // file name from it.
        WorkingDirectory = Path.GetDirectoryName(typeof(Extensions).Assembly.Location);
    }

    public static string EthercatConfigurationFile
    {
      get
        {
            return Path.Combine(WorkingDirectory, "BelneVel.Dtms.EtherCat.config");
        }
    }

    public static ConfigurationRoot GetConfigurationRoot(string filename)
    {
        ConfigurationRoot config = null;
        // FileMode.Open throws when the file does not exist, and deserialization errors also
        // propagate; Configuration catches both.
        using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            config = SerializerHelper.Read<ConfigurationRoot>(fs);
            fs.Close();
        }
        return config;
    }


    /// <summary>
    /// Cache shared by all callers; it stays null for as long as loading fails.
    /// </summary>
    private static ConfigurationRoot configuration;
    public static ConfigurationRoot Configuration
    {
      get
      {
        // Because a failed load leaves the cache null, every later read tries the file again until
        // a load succeeds.
        if (configuration == null)
        {
          try
          {
            configuration = GetConfigurationRoot(EthercatConfigurationFile);
          }
          catch (Exception)
          {
          }
        }        

        // Returns null when the file is missing or cannot be deserialized, so callers have to
        // handle a null configuration.
        return configuration;
      }
    }
    #endregion
 
    #region GetEtherCatAddress

    /// <summary>
    /// Get ethercat address.
    /// </summary>
    /// <param name="parameters">EtherCat parameters.</param>
    /// <returns></returns>
    public static UInt16 GetEtherCatAddress(this EtherCAT parameters)
    {
      UInt16 value;
      // TryParse fails on null, empty or non-numeric text and on values above 65535, and each of
      // these cases yields address 0.
      if (!UInt16.TryParse(parameters.EtherCATDeviceIdentity.fdt_busAddress, out value))
        return 0;

      return value;
    }

    #endregion

    #region ToPort

    internal static port ToPort(string previousPort)
    {
      // Only the letters B, C and D are mapped; A, lower-case letters and null all fall through to
      // the ArgumentException.
      switch (previousPort)
      {
        case "B":
          return port.B;
        case "C":
          return port.C;
        case "D":
          return port.D;
      }

      throw new ArgumentException();
    }

    #endregion

    #region Remove

    public static void Remove(this IList<AdditionalDeviceInfo> allDevices, string systemTag)
    {
      // Walks backwards so that RemoveAt does not shift entries still to be checked; every entry
      // with a matching SystemTag is removed, not just the first.
      for (int index = allDevices.Count - 1; index >= 0; index-- )
      {
        if (allDevices[index].SystemTag == systemTag)
        {
          allDevices.RemoveAt(index);
        }
      }
    }

    #endregion

    #region GetEtherCatParameters

    /// <summary>
    /// Get ethercat parameters.
    /// </summary>
    /// <param name="dtm">DTM.</param>
    /// <returns></returns>
    public static EtherCAT GetEtherCatParameters(this IDtm dtm)
    {
      // Takes the DTM's current parameter document and delegates to the overload below.
      return dtm.GetParameters().GetEtherCatParameters();
    }

    /// <summary>
    /// Get ethercat parameters.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    /// <returns></returns>
    public static EtherCAT GetEtherCatParameters(this DTMParameterRoot parameters)
    {
        // Only the first BusInformation entry is consulted; a null entry or missing UserDefinedBus
        // gives null, while a null DtmDevice or a null or empty BusInformation array throws.
        return parameters.DtmDevice.BusInformation[0]?.UserDefinedBus?.ecat_EtherCAT;
    }

    /// <summary>
    /// Get ethercat device identity.
    /// </summary>
    /// <param name="device">Device.</param>
    /// <returns></returns>
    public static EtherCATDeviceIdentity GetEtherCatDeviceIdentity(this EtherCatDevice device)
    {
      // A master device has no EtherCAT device identity, so null is returned without touching its
      // parameters.
      if (device.IsMaster)
        return null;

      // For other devices the result of GetEtherCatParameters is dereferenced directly, so missing
      // EtherCAT parameters throw NullReferenceException.
      return device.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity;
    }

    #endregion

    #region ToBusPosition

    /// <summary>
    /// Convert to bus position.
    /// </summary>
    /// <param name="autoIncAddress">Auto incremental address.</param>
    /// <returns></returns>
    public static int ToBusPosition(UInt16 autoIncAddress)
    {
      // Negates the 16-bit value modulo 65536, giving a zero-based position: 0 maps to 0, 0xFFFF
      // to 1, and 0xFFFE to 2.
      return (65536 - autoIncAddress) & 0xFFFF;
    }

    #endregion

    #region GetLandaliaSpecific

    public static BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Landalia GetLandaliaSpecific(this DTMParameterRoot parameters)
    {
      // Missing EtherCAT parameters or a missing VendorSpecific section return null; the lookup
      // itself can still throw in the cases described for GetEtherCatParameters.
      BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.EtherCAT etherCAT = parameters.GetEtherCatParameters();
      if (etherCAT == null)
        return null;

      if (etherCAT.VendorSpecific == null)
        return null;

      return etherCAT.VendorSpecific.Landalia;
    }

    #endregion

    #region Convert to byte array.

    /// <summary>
    /// Convert byte to byte array.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <returns></returns>
    public static byte[] ToByteArray(this byte value)
    {
      return new byte[] { value };
    }
    
    /// <summary>
    /// Convert ushort to byte array.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <returns></returns>
    public static byte[] ToByteArray(this ushort value)
    {
      // Little-endian, low byte first, e.g. 0x1234 gives {0x34, 0x12}.
      return new byte[] { (byte)(value), (byte)(value >> 8) };
    }

    /// <summary>
    /// Convert uint to byte array.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <returns></returns>
    public static byte[] ToByteArray(this uint value)
    {
      // Also little-endian, from lowest to highest byte, e.g. 0x01020304 gives {0x04, 0x03, 0x02,
      // 0x01}.
      return new byte[] { (byte)(value), (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
    }

    #endregion

    #region GetPdo

    public static PdoDescription GetPdo(this PdoDescription[] descriptions, ushort index)
    {
        if (descriptions != null)
        {
            // Linear search that returns the first description whose index matches; a null array
            // or no match yields null.
            foreach (PdoDescription desc in descriptions)
            {
                if (desc.Index.Value == index)
                    return desc;
            }
        }
        return null;
    }

    #endregion

    #region CreateDefaultErrorFrame

    public static Guid GetCommunicationReference(this System.Xml.Serialization.IXmlSerializable fieldbusFrame)
    {
      // The cast throws InvalidCastException for any other IXmlSerializable type.
      BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot request = (BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot)fieldbusFrame;

      // The first populated request kind in this order decides the result, so if several were set
      // only the earliest counts. A connect request gets a different Guid on every call.
      if (request.ConnectRequest != null) return Guid.NewGuid(); // internal defined
      if (request.DisconnectRequest != null) return request.DisconnectRequest.communicationReference;
      if (request.EBusScanRequest != null) return request.EBusScanRequest.communicationReference;
      if (request.SdoListRequest != null) return request.SdoListRequest.communicationReference;
      if (request.AddCommunicationReferenceRequest != null) return request.AddCommunicationReferenceRequest.communicationReference;
      if (request.RemoveCommunicationReferenceRequest != null) return request.RemoveCommunicationReferenceRequest.communicationReference;
      if (request.SdoDownloadRequest != null) return request.SdoDownloadRequest.communicationReference;
      if (request.SdoUploadRequest != null) return request.SdoUploadRequest.communicationReference;
      if (request.FileDownloadRequest != null) return request.FileDownloadRequest.communicationReference;
      if (request.FileUploadRequest != null) return request.FileUploadRequest.communicationReference;
      if (request.GetSlaveStateRequest != null) return request.GetSlaveStateRequest.communicationReference;
      if (request.SetSlaveStateRequest != null) return request.SetSlaveStateRequest.communicationReference;
      if (request.SdoObjectDescriptionRequest != null) return request.SdoObjectDescriptionRequest.communicationReference;
      if (request.SdoEntryDescriptionRequest != null) return request.SdoEntryDescriptionRequest.communicationReference;
      if (request.AoeReadRequest != null) return request.AoeReadRequest.communicationReference;
      if (request.AoeWriteRequest != null) return request.AoeWriteRequest.communicationReference;
      if (request.AoeReadWriteRequest != null) return request.AoeReadWriteRequest.communicationReference;

      // A root with none of these requests set, such as a response frame, is rejected.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Create default error frame.
    /// </summary>
    /// <param name="fieldbusFrame">Fieldbus frame.</param>
    /// <returns></returns>
    public static BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot CreateDefaultErrorFrame(this System.Xml.Serialization.IXmlSerializable fieldbusFrame)
    {
      // For a connect request this is a freshly generated Guid, which then becomes the reference
      // of the error response.
      Guid communicationReference = fieldbusFrame.GetCommunicationReference();

      BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot request = (BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot)fieldbusFrame;

      // The same error object is attached to whichever response is built; the fixed code is
      // written as four little-endian bytes by the uint ToByteArray overload.
      CommunicationError ce = new CommunicationError()
      {
        communicationError = communicationError.unknownError,
        errorCode = 2551251328.ToByteArray()
      };

      // Requests are tested in the same order as in GetCommunicationReference, so the reference
      // comes from the same request that is being answered here.
      if (request.ConnectRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          ConnectResponse = new ConnectResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce
          }
        };
      }

      if (request.DisconnectRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          DisconnectResponse = new DisconnectResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce
          }
        };
      }

      // A scan error still carries a scan-identification block, tagged with the EtherCAT bus
      // category, marked as not a good scan, and holding an empty identification list.
      if (request.EBusScanRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          EBusScanResponse = new EBusScanResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            ecatscan_ScanIdentifications = new ScanIdentifications()
            {
              fdt_busCategory = BusProtocols.EtherCAT.ToGuid(),
              resultState = resultState.scanNotGoodOrWrongDevice,
              ScanIdentification = new ScanIdentification[]{}
            }
          }
        };
      }

      // Collections in error responses are empty arrays rather than null.
      if (request.SdoListRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SdoListResponse = new SdoListResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            SdoObject = new SdoObject[]{}
          }
        };
      }

      if (request.AddCommunicationReferenceRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          AddCommunicationReferenceResponse = new AddCommunicationReferenceResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce
          }
        };
      }

      if (request.RemoveCommunicationReferenceRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          RemoveCommunicationReferenceResponse = new RemoveCommunicationReferenceResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce
          }
        };
      }

      // SDO responses copy the object index, subindex and its specified flag from the request, so
      // the reply names the same entry.
      if (request.SdoDownloadRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SdoDownloadResponse = new SdoDownloadResponse()
          {
            communicationReference = communicationReference,
            odIndex = request.SdoDownloadRequest.odIndex,
            odSubIndex = request.SdoDownloadRequest.odSubIndex,
            odSubIndexSpecified = request.SdoDownloadRequest.odSubIndexSpecified,
            fdt_CommunicationError = ce
          }
        };
      }

      if (request.SdoUploadRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SdoUploadResponse = new SdoUploadResponse()
          {
            communicationReference = communicationReference,
            odIndex = request.SdoUploadRequest.odIndex,
            odSubIndex = request.SdoUploadRequest.odSubIndex,
            odSubIndexSpecified = request.SdoUploadRequest.odSubIndexSpecified,
            fdt_CommunicationData = new CommunicationData(),
            fdt_CommunicationError = ce
          }
        };
      }

      // File transfer responses copy the requested file name.
      if (request.FileDownloadRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          FileDownloadResponse = new FileDownloadResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            fileName = request.FileDownloadRequest.fileName
          }
        };
      }

      if (request.FileUploadRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          FileUploadResponse = new FileUploadResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            fileName = request.FileUploadRequest.fileName
          }
        };
      }

      // Both slave-state responses report the Init state together with the error.
      if (request.GetSlaveStateRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          GetSlaveStateResponse = new GetSlaveStateResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            slaveState = slaveState.Init
          }
        };
      }

      if (request.SetSlaveStateRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SetSlaveStateResponse = new SetSlaveStateResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            slaveState = slaveState.Init
          }
        };
      }

      // Description responses carry empty description objects rather than null.
      if (request.SdoObjectDescriptionRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SdoObjectDescriptionResponse = new SdoObjectDescriptionResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            odIndex = request.SdoObjectDescriptionRequest.odIndex,
            SdoObjectDescription = new SdoObjectDescription()
          }
        };
      }

      if (request.SdoEntryDescriptionRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          SdoEntryDescriptionResponse = new SdoEntryDescriptionResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            odIndex = request.SdoEntryDescriptionRequest.odIndex,
            odSubIndex = request.SdoEntryDescriptionRequest.odSubIndex,
            SdoEntryDescription = new SdoEntryDescription()
          }
        };
      }

      // AoE responses copy the port, index group and index offset from the request and report a
      // byte length of zero; the read variants also carry an empty data block.
      if (request.AoeReadRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          AoeReadResponse = new AoeReadResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            port = request.AoeReadRequest.port,
            indexGroup = request.AoeReadRequest.indexGroup,
            indexOffset = request.AoeReadRequest.indexOffset,
            fdt_byteLength = 0,
            fdt_CommunicationData = new CommunicationData()
          }
        };
      }

      if (request.AoeWriteRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          AoeWriteResponse = new AoeWriteResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            port = request.AoeWriteRequest.port,
            indexGroup = request.AoeWriteRequest.indexGroup,
            indexOffset = request.AoeWriteRequest.indexOffset,
            fdt_byteLength = 0
          }
        };
      }

      if (request.AoeReadWriteRequest != null)
      {
        return new BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
        {
          AoeReadWriteResponse = new AoeReadWriteResponse()
          {
            communicationReference = communicationReference,
            fdt_CommunicationError = ce,
            port = request.AoeReadWriteRequest.port,
            indexGroup = request.AoeReadWriteRequest.indexGroup,
            indexOffset = request.AoeReadWriteRequest.indexOffset,
            fdt_byteLength = 0,
            fdt_CommunicationData = new CommunicationData()
          }
        };
      }

      // Not reached for any request that GetCommunicationReference accepted, since both methods
      // test the same request kinds.
      throw new NotSupportedException();
    }

    #endregion
  }
}
