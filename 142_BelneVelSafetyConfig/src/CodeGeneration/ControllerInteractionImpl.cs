/*
 * Reads and writes the safety network, safety parameter and CIP Safety Network Number checksums,
 * each kept in a small persistent file. Each file holds eight bytes: a four-byte tag (a magic
 * number, or an ID for the CIP file) followed by the four-byte checksum, both in the byte order
 * BitConverter uses. The constructor fixes the storage place once: EtherCAT installations go
 * through the persistence facade at the Config place, and all others use a LocalPersistence folder
 * next to this assembly. The public getters turn service faults that carry error details into a
 * logged warning and a result of 0, while the setters wrap failures in SafetyConfigException with
 * the runtime error code.
 */
using System;
using System.IO;
using BelneVel.Contracts.Persistence;
using BelneVel.CoreUtil.Attributes;
using BelneVel.OnlineServicesFacade;
using BelneVel.SafetyConfig.Common;
using static BelneVel.SafetyConfig.Common.SCHelpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using SC = BelneVel.SafetyConfig;

namespace BelneVel.SafetyConfig.CodeGeneration
{
  /// <summary>See interface.</summary>
  public class ControllerInteractionImpl : IControllerInteraction
  {
    #region fields
    /// <summary>
    /// File name and tag for the safety parameter checksum; a read only succeeds when the file's
    /// first four bytes equal this tag.
    /// </summary>
    private const string SafetyConfigChecksumFileName = "SAFEOP.VAL";
    private const int SafetyConfigChecksumMagicNumber = 0x12aa557a;
    private const string SafetyNetworkChecksumFileName = "SAFEDEV.VAL";
    private const int SafetyNetworkChecksumMagicNumber = 0x41a3be55;
    private const string CIPSafetyNetworkNumberChecksumFileName = "CS_TUNID.VAL";
    /// <summary>
    /// Unlike the magic numbers this ID is unsigned; the reader compares it with the signed first
    /// four bytes, which can only match while the ID stays below 0x80000000.
    /// </summary>
    private const uint CIPSafetyNetworkNumberChecksumFileId = 0x02;
    /// <summary>
    /// Set only for the Default place and null for Config, which LocalPersistentFolderExists treats
    /// as a missing folder.
    /// </summary>
    private readonly string localPersistentFolder;
    private readonly IPersistenceFacadeFactory persistenceFacadeFactory;
    /// <summary>
    /// Decides every read and write path and is fixed in the constructor.
    /// </summary>
    private readonly PersistencePlaces persistencePlace;
    #endregion

    #region construction
    /// <summary>Constructor.</summary>
    /// <param name="persistenceFacadeFactory">Factory to obtain a persistence access
    /// facade object. May not be null.</param>
    /// <param name="krcInstallationType">The installation type of the KRC platform.</param>
    public ControllerInteractionImpl(IPersistenceFacadeFactory persistenceFacadeFactory, 
                                     BelneVel.Common.Configuration.KRCInstallationType krcInstallationType)
    {
      if (persistenceFacadeFactory == null)
        throw new ArgumentNullException("persistenceFacadeFactory");

      this.persistenceFacadeFactory = persistenceFacadeFactory;

      // EtherCAT installations store the files through the facade at Config; any other
      // installation type falls back to Default.
      persistencePlace = krcInstallationType == BelneVel.Common.Configuration.KRCInstallationType.Ethercat ?
                            PersistencePlaces.Config :
                            PersistencePlaces.Default;

      // The local folder path is only computed, never created, so if it does not exist Available
      // stays false for Default.
      localPersistentFolder = persistencePlace == PersistencePlaces.Default ?
          Path.Combine(Path.GetDirectoryName(typeof(ControllerInteractionImpl).Assembly.Location), 
            "LocalPersistence") :
          null;
    }
    #endregion

    #region IControllerInteraction implementation
    public bool Available
    {
      // True for any non-Default place without checking anything remote; for Default it depends on
      // the local folder existing on disk.
      get { return persistencePlace != PersistencePlaces.Default || LocalPersistentFolderExists; }
    }

    [ExcludeFromAutomaticTest]
    public UInt32 GetSafetyNetworkChecksum()
    {
      // Only OnlineServiceFaultException is handled, so file system errors from the local path
      // propagate to the caller.
      try
      {
        return ReadChecksumFromPersistentFile(SafetyNetworkChecksumFileName, SafetyNetworkChecksumMagicNumber);
      }
      catch (OnlineServiceFaultException ex)
      {
        // A fault without error details is rethrown unchanged; with details, the RuntimeErrorCode
        // entry (or "unknown") is logged and 0 is returned.
        if (ex.Error == null)
          throw;

        string errorCode = "unknown";
        if (ex.Error.ItemList.ContainsKey("RuntimeErrorCode"))
          errorCode = ex.Error.ItemList["RuntimeErrorCode"];
        Trace.WriteLine(System.Diagnostics.TraceEventType.Warning,
                        "Could not read safety communication checksum. Error code: " + errorCode);
        return 0;
      }
    }

    [ExcludeFromAutomaticTest]
    public UInt32 GetSafetyParameterChecksum()
    {
      // Same handling as GetSafetyNetworkChecksum, applied to the safety parameter file.
      try
      {
        return ReadChecksumFromPersistentFile(SafetyConfigChecksumFileName, SafetyConfigChecksumMagicNumber);
      }
      catch (OnlineServiceFaultException ex)
      {
        if (ex.Error == null)
          throw;

        string errorCode = "unknown";
        if (ex.Error.ItemList.ContainsKey("RuntimeErrorCode"))
          errorCode = ex.Error.ItemList["RuntimeErrorCode"];
        Trace.WriteLine(System.Diagnostics.TraceEventType.Warning,
                        "Could not read safety parameter checksum. Error code: " + errorCode);
        return 0;
      }
    }

    [ExcludeFromAutomaticTest]
    public void SetSafetyNetworkChecksum(UInt32 checksum)
    {
      // Every failure, not only service faults, is wrapped in SafetyConfigException;
      // GetPersistenceRuntimeErrorCode yields "unknown" for non-service exceptions.
      try
      {
        WriteChecksumToPersistentFile(SafetyNetworkChecksumFileName, SafetyNetworkChecksumMagicNumber, checksum);
      }
      catch (Exception ex)
      {
        throw new SafetyConfigException("Could not write the safety communication checksum to the RDC. Error code: " + GetPersistenceRuntimeErrorCode(ex), ex);
      }
    }

    [ExcludeFromAutomaticTest]
    public void SetSafetyParameterChecksum(UInt32 checksum)
    {
      try
      {
        WriteChecksumToPersistentFile(SafetyConfigChecksumFileName, SafetyConfigChecksumMagicNumber, checksum);
      }
      catch (Exception ex)
      {
        throw new SafetyConfigException("Could not write the safety parameter checksum to the RDC. Error code: " + GetPersistenceRuntimeErrorCode(ex), ex);
      }
    }

    private bool LocalPersistentFolderExists
    {
      // A null or empty path counts as missing before the disk is touched.
      get { return !String.IsNullOrEmpty(localPersistentFolder) && Directory.Exists(localPersistentFolder); }
    }

    [ExcludeFromAutomaticTest]
    public void WriteSafetyNetworkChecksumToFile(UInt32 checksum, string path)
    {
      // Writes to a caller-given directory rather than the persistence folder, but only for the
      // Default place; with Config, WriteChecksumToFile returns without writing and raises no
      // exception.
      try
      {
        WriteChecksumToFile(Path.Combine(path, SafetyNetworkChecksumFileName), checksum, 
                            SafetyNetworkChecksumMagicNumber);
      }
      catch (Exception ex)
      {
        throw new SafetyConfigException("Could not write the safety communication checksum to the file '" + path + "'. Error code: " + GetPersistenceRuntimeErrorCode(ex), ex);
      }
    }

    [ExcludeFromAutomaticTest]
    public void WriteSafetyParameterChecksumToFile(UInt32 checksum, string path)
    {
      try
      {
        WriteChecksumToFile(Path.Combine(path, SafetyConfigChecksumFileName), checksum,
                            SafetyConfigChecksumMagicNumber);
      }
      catch (Exception ex)
      {
        throw new SafetyConfigException("Could not write the safety parameter checksum to the file '" + path + "'. Error code: " + GetPersistenceRuntimeErrorCode(ex), ex);
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Extracts the RuntimeErrorCode from a service fault's item list; any other exception type, a
    /// fault without Error, or a missing key yields "unknown".
    /// </summary>
    private static string GetPersistenceRuntimeErrorCode(Exception exception)
    {
      string errorCode = "unknown";
      OnlineServiceFaultException faultException = exception as OnlineServiceFaultException;
      if (faultException?.Error != null &&
          faultException.Error.ItemList.ContainsKey("RuntimeErrorCode"))
        errorCode = faultException.Error.ItemList["RuntimeErrorCode"];

      return errorCode;
    }
    
    /// <summary>
    /// Returns the checksum only when the record exists, is exactly eight bytes long and starts
    /// with magicNumber; every other outcome returns 0, with a logged error when the content is
    /// wrong.
    /// </summary>
    private UInt32 ReadChecksumFromPersistentFile(string fileName, int magicNumber)
    {
      // Default with an existing folder reads the local file; every other case, including Default
      // when the folder is missing, reads through the facade with the current place.
      if (persistencePlace == PersistencePlaces.Default && Available)
      {
        if (!Available)
          return 0;

        string path = Path.Combine(localPersistentFolder, fileName);
        if (!File.Exists(path))
          return 0;

        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          using (BinaryReader br = new BinaryReader(fs))
          {
            // Reads the whole file, so a longer or shorter file is caught by the length check
            // instead of being silently truncated.
            byte[] content = br.ReadBytes((int) fs.Length);

            if (content.Length != 0x08)
            {
              Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                              "Invalid file content in safety configuration checksum file!");
              return 0;
            }
            
            // Example: checksum 0x01020304 written on a little-endian machine occupies bytes 04 03
            // 02 01 at offsets 4 to 7 and reads back as 0x01020304.
            if (BitConverter.ToInt32(content, 0) == magicNumber)
              return BitConverter.ToUInt32(content, 4);
            else
            {
              Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                              "Invalid magic number in safety configuration checksum file!");
              return 0;
            }
          }
        }
      }
      else
      {
        using (IPersistenceFacade iPersistenceFacade = persistenceFacadeFactory.CreatePersistenceFacade())
        {
          // Asks the facade for eight bytes; a null result is treated the same as a wrong length.
          byte[] content = iPersistenceFacade.ReadFile(persistencePlace, fileName, 0x08);
          if (content == null || content.Length != 0x08)
          {
            Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                            "Invalid file content in safety configuration checksum file!");
            return 0;
          }

          if (BitConverter.ToInt32(content, 0) == magicNumber)
            return BitConverter.ToUInt32(content, 4);
          else
          {
            Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                            "Invalid magic number in safety configuration checksum file!");
            return 0;
          }
        }
      }
    }

    /// <summary>
    /// FileMode.Create replaces an existing file at path rather than appending to it.
    /// </summary>
    private void WriteChecksumToFile(string path, uint checksum, int magicNumber)
    {
      if (persistencePlace != PersistencePlaces.Default)
        return;

      using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
      {
        using (BinaryWriter bw = new BinaryWriter(fs))
        {
          // Magic number first, checksum second, four bytes each, so the file is exactly the eight
          // bytes the readers expect.
          bw.Write(BitConverter.GetBytes(magicNumber), 0, 0x04);
          bw.Write(BitConverter.GetBytes(checksum), 0, 0x04);
        }
      }
    }

    /// <summary>
    /// Mirrors ReadChecksumFromPersistentFile: local file for Default, facade for Config; for
    /// Default without the folder, or for any other place, nothing is written and no error is
    /// raised.
    /// </summary>
    private void WriteChecksumToPersistentFile(string fileName, int magicNumber, uint checksum)
    {
      if (persistencePlace == PersistencePlaces.Default)
      {
        if (!Available)
          return;

        using (FileStream fs = new FileStream(Path.Combine(localPersistentFolder, fileName), FileMode.Create, 
                             FileAccess.Write, FileShare.Read))
        {
          using (BinaryWriter bw = new BinaryWriter(fs))
          {
            bw.Write(BitConverter.GetBytes(magicNumber), 0, 0x04);
            bw.Write(BitConverter.GetBytes(checksum), 0, 0x04);
          }
        }
      }
      else if (persistencePlace == PersistencePlaces.Config)
      {
        using (IPersistenceFacade iPersistenceFacade = persistenceFacadeFactory.CreatePersistenceFacade())
        {
          using (MemoryStream memStream = new MemoryStream())
          {
            // The record is built in memory because the facade takes the whole file content as one
            // byte array.
            memStream.Write(BitConverter.GetBytes(magicNumber), 0, 0x04);
            memStream.Write(BitConverter.GetBytes(checksum), 0, 0x04);

            iPersistenceFacade.WriteFile(persistencePlace, fileName, memStream.ToArray());
          }
        }
      }
    }
    #endregion
    #region new cip methods

    public UInt32 GetCIPSafetyNetworkNumberChecksum()

    {
      try
      {
        // Uses the same eight-byte layout as the other checksums, with the file ID in place of a
        // magic number; a fault with details is logged and yields 0.
        return ReadCIPSafetyNetworkNumberChecksumFromPersistentFile(CIPSafetyNetworkNumberChecksumFileName, CIPSafetyNetworkNumberChecksumFileId);
      }
      catch (OnlineServiceFaultException ex)
      {
        if (ex.Error == null)
          throw;

        string errorCode = "unknown";
        if (ex.Error.ItemList.ContainsKey("RuntimeErrorCode"))
          errorCode = ex.Error.ItemList["RuntimeErrorCode"];
        Trace.WriteLine(System.Diagnostics.TraceEventType.Warning,
                        "Could not read CIP Safety Network Number checksum. Error code: " + errorCode);
        return 0;
      }
    }
    /// <summary>
    /// Same flow as ReadChecksumFromPersistentFile, with id as the expected tag and CIP-specific
    /// log messages.
    /// </summary>
    private UInt32 ReadCIPSafetyNetworkNumberChecksumFromPersistentFile(string fileName, uint id)
    {
      if (persistencePlace == PersistencePlaces.Default && Available)
      {
        if (!Available)
          return 0;

        string path = Path.Combine(localPersistentFolder, fileName);
        if (!File.Exists(path))
          return 0;

        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          using (BinaryReader br = new BinaryReader(fs))
          {
            byte[] content = br.ReadBytes((int)fs.Length);

            if (content.Length != 0x08)
            {
              Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                              "Invalid file content in CIP Safety Network Number checksum file!");
              return 0;
            }

            // The int-to-uint comparison widens both sides to long, so with ID 0x02 the first four
            // bytes must read as exactly 2.
            if (BitConverter.ToInt32(content, 0) == id)
              return BitConverter.ToUInt32(content, 4);
            else
            {
              Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                              "Invalid ID in CIP Safety Network Number checksum file!");
              return 0;
            }
          }
        }
      }
      else
      {
        using (IPersistenceFacade iPersistenceFacade = persistenceFacadeFactory.CreatePersistenceFacade())
        {
          byte[] content = iPersistenceFacade.ReadFile(persistencePlace, fileName, 0x08);
          if (content == null || content.Length != 0x08)
          {
            Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                            "Invalid file content in CIP Safety Network Number checksum file!");
            return 0;
          }

          if (BitConverter.ToInt32(content, 0) == id)
            return BitConverter.ToUInt32(content, 4);
          else
          {
            Trace.WriteLine(System.Diagnostics.TraceEventType.Error,
                            "Invalid ID in CIP Safety Network Number checksum file!");
            return 0;
          }
        }
      }
    }
    public void SetCIPSafetyNetworkNumberChecksum(uint checksum)
    {
      // A service fault with error details is logged and wrapped in a SafetyConfigException. A
      // fault without details is rethrown unwrapped, because the later catch clause does not see
      // exceptions thrown from an earlier one. Anything else is wrapped in a
      // SafetyConfigException.
      try
      {
        WriteCIPSafetyNetworkNumberChecksumToPersistentFile(CIPSafetyNetworkNumberChecksumFileName, CIPSafetyNetworkNumberChecksumFileId, checksum);
      }
      catch (OnlineServiceFaultException ex)
      {
        if (ex.Error == null)
          throw;
        string errorCode = "unknown";
        if (ex.Error.ItemList.ContainsKey("RuntimeErrorCode"))
          errorCode = ex.Error.ItemList["RuntimeErrorCode"];
        Trace.WriteLine(System.Diagnostics.TraceEventType.Warning,
                        "Could not write CIP Safety Network Number checksum. Error code: " + errorCode);
        throw new SafetyConfigException("Could not write the CIP Safety Network Number checksum to the RDC. Error code: " + errorCode, ex);
      }
      catch (Exception ex)
      {
        throw new SafetyConfigException("Could not write the CIP Safety Network Number checksum to the RDC. Error code: " + GetPersistenceRuntimeErrorCode(ex), ex);
      }
    }
    /// <summary>
    /// Same write paths as WriteChecksumToPersistentFile; the uint ID is written as four bytes,
    /// just like the int magic number.
    /// </summary>
    private void WriteCIPSafetyNetworkNumberChecksumToPersistentFile(string fileName, uint id, uint checksum)
    {
      if (persistencePlace == PersistencePlaces.Default)
      {
        if (!Available)
          return;

        using (FileStream fs = new FileStream(Path.Combine(localPersistentFolder, fileName), FileMode.Create,
                             FileAccess.Write, FileShare.Read))
        {
          using (BinaryWriter bw = new BinaryWriter(fs))
          {
            bw.Write(BitConverter.GetBytes(id), 0, 0x04);
            bw.Write(BitConverter.GetBytes(checksum), 0, 0x04);
          }
        }
      }
      else if (persistencePlace == PersistencePlaces.Config)
      {
        using (IPersistenceFacade iPersistenceFacade = persistenceFacadeFactory.CreatePersistenceFacade())
        {
          using (MemoryStream memStream = new MemoryStream())
          {
            memStream.Write(BitConverter.GetBytes(id), 0, 0x04);
            memStream.Write(BitConverter.GetBytes(checksum), 0, 0x04);

            iPersistenceFacade.WriteFile(persistencePlace, fileName, memStream.ToArray());
          }
        }
      }
    }

    #endregion
  }
}
