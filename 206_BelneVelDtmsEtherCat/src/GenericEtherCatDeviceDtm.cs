/*
 * Builds the generic EtherCAT device DTM. At catalog time it turns each device in an ESI XML file
 * into a device description. When an instance is created it loads the matching ESI device and
 * builds the UserDefinedBus parameter tree from it. At run time it rebuilds I/O channels from the
 * PDO layout kept by an EcDeviceDtm obtained from EcCtk, and it sends online requests such as
 * connect, SDO, FoE and slave state through Transact. It also compares and merges configuration
 * with another instance. Shared state such as userDefinedBus, _ioChannelsAsBytes and
 * _createdIoChannelsAfterLoad is written between WaitForParameterAccess and
 * ReleaseParameterAccess, and ReleaseParameterAccess(true) marks the parameters as changed.
 */
using EcCore;
using EcEniEngine.Base.SlaveStationProfile.AnyProfile;
using EcEniEngine.Base.SlaveStationProfile.CoE.Communication;
using EcEniEngine.Base.SlaveStationProfile.CoE.Objects;
using EcEniEngine.Base.SlaveStationProfile.CoE.OdSdo;
using Jigfdt.Fdt100;
using BelneVel.CoreUtil;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.IconConversion;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;
using BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.DeviceModel;
using BelneVel.Dtms.EtherCat.ESIChecker;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BelneVel.Dtms.EtherCat
{
   /// <summary>
   /// Implements a generic EtherCAT device dtm
   /// </summary>
   [ComVisible(true)]
   [Guid("25C38037-E6B4-41fb-AB20-B44CF887A09A")]
   [Resources(typeof(EtherCatDtmResources))]
   [DeviceDescriptionFilenamePattern(@"^.*\.xml$", "EtherCAT Slave Information", "*.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Beckhoff\sBKxxxx\.xml$", "Beckhoff BKxxxx.xml",
        BelneVel.Dtms.Base.Attributes.UnsupportedReason.Unknown)]
   [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL6xxx\.xml$", "Beckhoff EL6xxx.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Beckhoff\sEL66xx\.xml$", "Beckhoff EL66xx.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Beckhoff\sEL67xx\.xml$", "Beckhoff EL67xx.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Beckhoff\sEtherCAT\sTerminals\.xml$", "Beckhoff EtherCAT Terminals.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Beckhoff\sEtherCAT\sEvaBoard\.xml$", "Beckhoff EtherCAT EvaBoard.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^VBC121-K\.xml$", "VBC121-K.xml")]
   [IgnoreDeviceDescriptionFilenamePattern(@"^Landalia_EL6695prim\.xml$", "Landalia_EL6695prim.xml")]
   [DeviceDescriptionPath("ESI")]
   [FunctionReference(typeof(GenericDeviceDtmSettings))]
   [SchemaPath(BelneVel.Dtms.Common.BusProtocols.EtherCAT, "XmlSchemas\\EtherCAT")]
   [FunctionReference(typeof(DeviceDiagnostics))]
   [BusProtocol(BelneVel.Dtms.Common.BusProtocols.EtherCAT)]
   public partial class GenericEtherCatDeviceDtm : GenericDeviceDtmBase,
       IEtherCatDeviceConfig, IEtherCatAliasAddress,
       BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces.IGenericEtherCatDeviceDtm,
       BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces.IEtherCatDeviceDtm
   {
      #region const

      /// <summary>
      /// Public vendor constant. IsLandaliaDevice compares the device's vendor ID with it, and the
      /// primary/secondary predicates further down accept it as an alternative to the other vendor
      /// constant.
      /// </summary>
      public const uint LandaliaVendorId = 0x000060C8;
      /// <summary>
      /// These product codes are only meaningful together with a vendor ID. The static predicates
      /// below test each vendor/product pair, and AllowDevice uses them to keep the matching
      /// devices out of the generic catalog.
      /// </summary>
      protected const uint ProductCodeEL6731 = 0x1A4B3052;
      protected const uint ProductCodeEL6752 = 0x1A603052;
      private const uint ProductCodeEL6692 = 0x1A243052;
      private const uint ProductCodeEL6201 = 0x18393052;
      private const uint ProductCodeEL6695 = 0x1A273052;
      /// <summary>
      /// These two codes are checked for either vendor constant, unlike the plain product codes
      /// above, which are checked for one vendor only.
      /// </summary>
      private const uint ProductCodeEL6695Primary = 0x00000070;
      private const uint ProductCodeEL6695Secondary = 0x00000071;
      private const uint ProductCodeVBC121K = 0x000004B4;
      /// <summary>
      /// ReloadUserDefinedBusDescription compares this string with the OriginalName of the
      /// communication DTM's proxy. Only an exact, case-sensitive match adds the alias-address
      /// function.
      /// </summary>
      private const string ExtensionBusInstanceName = "LANDALIA Extension Bus (SYS-X44)";

      /// <summary>
      /// Flag set passed to CompareEtherCatData by HasSameConfig and GetEthercatDifferences.
      /// SettingsChanged, NameChanged and MailboxChanged are not in the set, so differences of that
      /// kind never count when two DTMs are compared.
      /// </summary>
      private const EChangeFlag allComparisonFlags =
         EChangeFlag.TxPdoChanged | EChangeFlag.RxPdoChanged | EChangeFlag.RxPdoEntryChanged | EChangeFlag.TxPdoEntryChanged |
         EChangeFlag.AddressingChanged | EChangeFlag.DcChanged | EChangeFlag.SlotModulePairsChanged |
         EChangeFlag.SyncMsesasagesChanged | EChangeFlag.ModulesChanged;

      #endregion

      #region fields

      /// <summary>
      /// The device description.
      /// </summary>
      internal BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Device EtherCatDeviceDescription;
      /// <summary>
      /// Set by Load from the ESI cache, the bus scan or a parsed stream. CreateDeviceImage and
      /// PathsOfDependentFiles read it, and PathsOfDependentFiles needs it to be non-null.
      /// </summary>
      internal BelneVel.Dtms.EtherCat.Ctk.EcEsiDevice DeviceDescriptionFile;
      /// <summary>
      /// Load resets this flag to false. The first ReloadUserDefinedBusDescription after that sets
      /// it to true, so the list of user functions is rebuilt once per load rather than on every
      /// update.
      /// </summary>
      private bool deviceReloaded;
      /// <summary>
      /// Set to true by InitializeParameters before it assigns UserDefinedBus. The setter checks it
      /// so that freshly created parameters do not trigger a restore of I/O channels from persisted
      /// bytes.
      /// </summary>
      private bool deviceAddedFromGui;

      /// <summary>
      /// Backing field of UserDefinedBus. Its setter is the only place where the field is written.
      /// </summary>
      private UserDefinedBus userDefinedBus;
      /// <summary>
      /// The constructor builds these four functions once. ReloadUserDefinedBusDescription removes
      /// them and adds back those that the device's features, the controller version or the
      /// communication DTM's name allow.
      /// </summary>
      private readonly Base.Description.UserFunction FoeDownloadFunction;
      private readonly Base.Description.UserFunction FoeUploadFunction;
      private readonly Base.Description.UserFunction SetFSoESlaveAddressFunction;
      private readonly Base.Description.UserFunction SetAliasAddressFunction;
      /// <summary>
      /// Created by EcCtk.Instance.CreateDtm in the constructor. Nearly every query in this class,
      /// such as PDOs, sync managers, DC, settings and identity, is delegated to it.
      /// </summary>
      private readonly BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm _ecDeviceDtm;
      /// <summary>
      /// Persisted through LastKnownSystemTag. OnContainerChanged compares it with the current
      /// SystemTag to tell whether the DTM moved to a different place in the topology.
      /// </summary>
      private string _lastKnownSystemTag;
      /// <summary>
      /// Subscribed to ESI events when a catalog scan starts and unsubscribed when the scan
      /// finishes.
      /// </summary>
      private readonly EsiNotificationHandler _esiNotifier;

      #endregion

      #region general

      /// <summary>
      /// Runs the three refresh steps in a fixed order. ReloadUserDefinedBusDescription rebuilds
      /// the functions and channels, the virtual UpdateUserDefinedBus lets derived classes adjust
      /// the parameters, and ReloadUpdateUserDefinedBus re-checks the CTK and recreates the
      /// channels. OnContainerChanged calls it after EcCtk.Instance.LoadDtm succeeds.
      /// </summary>
      public void InternalUpdateUserDefinedBus()
      {
         try
         {
            // while loading the dtm we need to suspend settings the parameter changed flag, because with each update it is set and saveEmbedded do not
            // save files with parameters out of an old date
            SuspendNotifications();
            ReloadUserDefinedBusDescription();
            UpdateUserDefinedBus();
            ReloadUpdateUserDefinedBus();
         }
         finally
         {
            // The resume of notifications must always be done, even if the update fails.
            ResumeNotifications();
         }
      }

      /// <summary>
      /// Obtain the distributed clock.
      /// </summary>
      public BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock.IDistributedClock GetDistributedClock()
      {
         // Reads the distributed-clock settings live from EcDeviceDtm rather than from the
         // UserDefinedBus copy.
         return EcDeviceDtm.GetDc();
      }

      /// <summary>
      /// Obtain the process image.
      /// </summary>
      public IList<IProcessDataObject> GetProcessDataObjects()
      {
         // Copies the PDOs into a new list, so changing the returned list does not change
         // EcDeviceDtm.
         return EcDeviceDtm.GetPdos().Cast<IProcessDataObject>().ToList();
      }

      /// <summary>
      /// Obtains the settings.
      /// </summary>
      public IEtherCatGeneralSettings GetGeneralSettings()
      {
         return EcDeviceDtm.GetSettings();
      }

      /// <summary>
      /// Obtains module parameters
      /// </summary>
      public IList<IModuleParameter> GetModuleParameters()
      {
         // The as cast yields null when ReadEtherCatData returns some other IEtherCatDeviceData
         // implementation.
         var data = ReadEtherCatData() as EtherCatDeviceData;
         return data.ModuleParameters.Cast<IModuleParameter>().ToList();
      }

      /// <summary>
      /// Obtain slot/module_string units.
      /// </summary>
      public IList<ISlotModulePair> GetSlotModulePairs()
      {
         var data = ReadEtherCatData() as EtherCatDeviceData;
         return data.SlotModulePairs.Cast<ISlotModulePair>().ToList();
      }

      /// <summary>
      /// The 6692 product pair counts as primary only when its parent DTM is not a communication
      /// DTM; IsPrimaryDevice decides this.
      /// </summary>
      public bool IsEL6692Primary()
      {
         return IsEL6692() && IsPrimaryDevice();
      }

      public bool IsEL6692Secondary()
      {
         return IsEL6692() && !IsPrimaryDevice();
      }

      public bool IsEL6695Primary()
      {
         // Either the plain 6695 product pair or the dedicated primary code (under either vendor)
         // qualifies, combined with the primary placement. The secondary check below uses the
         // secondary code together with the negated placement.
         return (IsEL6695() || IsEL6695Primary(EcDeviceDtm.GetVendorId(), EcDeviceDtm.GetProductCode())) && IsPrimaryDevice();
      }

      public bool IsEL6695Secondary()
      {
         return (IsEL6695() || IsEL6695Secondary(EcDeviceDtm.GetVendorId(), EcDeviceDtm.GetProductCode())) && !IsPrimaryDevice();
      }

      private bool IsPrimaryDevice()
      {
         // Placement is read from the parent proxy's DtmType. A device directly below a
         // communication DTM is treated as secondary, and any other parent makes it primary.
         return DtmProxy.ParentDtm.DtmType != Syritia.Fdt.Container.DtmType.Communication;
      }

      private bool IsEL6695()
      {
         return IsEL6695(EcDeviceDtm.GetVendorId(), EcDeviceDtm.GetProductCode());
      }


      private bool IsEL6692()
      {
         return IsEL6692(EcDeviceDtm.GetVendorId(), EcDeviceDtm.GetProductCode());
      }


      #endregion

      /// <summary>
      ///   Are the IoData configurable online?
      /// </summary>
      public bool IsOnlineConfigurable
      {
         get
         {
            // True only when the description file path ends with that exact file name.
            // EndsWith(string) is culture-sensitive and case-sensitive, so a name that differs in
            // case does not match.
            return DeviceDescription != null && !string.IsNullOrEmpty(DeviceDescription.DeviceDescriptionFile) &&
               DeviceDescription.DeviceDescriptionFile.EndsWith("Beckhoff ILxxxx-B110.xml");
         }
      }

      /// <summary>
      ///   Updates the UserDefinedBus using the specified dtm.
      /// </summary>
      public virtual void UpdateUserDefinedBus()
      {
         // An empty hook that InternalUpdateUserDefinedBus calls between the two reload steps.
         // Derived DTMs override it to change the UserDefinedBus before the CTK check and the
         // channel rebuild.
         return;
      }

      /// <summary>
      /// Creates the device image.
      /// </summary>
      protected override Image CreateDeviceImage()
      {
         // Without an ESI device there is no image. Otherwise the ESI image data is used, and when
         // it yields no icon the default icon for the bus protocols is used.
         if (DeviceDescriptionFile == null)
         {
            return null;
         }
         return (IconFactory.CreateIcon(DeviceDescriptionFile.ImageData) ?? Base.Description.DtmIconFactory.GetDtmIcon(DeviceDescription.BusProtocols)).ToBitmap();
      }

      /// <summary>
      ///   This method is called by <see cref="InternalUpdateUserDefinedBus" />. After the UserDefinedBus was updated, this
      ///   function is responsible to update the Ctk and IoChannels.
      /// </summary>
      public void ReloadUpdateUserDefinedBus()
      {
         // With no slave in the CTK model there is nothing to verify and no channels to build.
         if (EcDeviceDtm.GetSlave() == null)
         {
            return;
         }

         // Acts only while EcCtk reports a pending update, and only when the parent is an
         // EtherCatCommunicationDtm. While that parent is processing its own user defined bus, the
         // dependency check is skipped, but the channels are still recreated.
         if (EcCtk.Instance.UpdatePending)
         {
            var commDtm = ParentDtm as EtherCatCommunicationDtm;
            if (commDtm == null)
            {
               return;
            }
            if (!commDtm.DuringUserdefinedBus)
            {
               EcCtk.Instance.VerifyUpdateDependencies(commDtm);
            }
            // After the ctk is ok, ioChannel may be loaded from ioData in lateInitialize.
            CreateIoChannels();
         }
      }

      public IEtherCatDeviceData ReadEtherCatData()
      {
         return EcDeviceDtm.ReadEtherCatData();
      }

      public bool WriteEtherCatData(IEtherCatDeviceData data, bool checkUserData = false, bool updateCtkConfig = false)
      {
         // The change flags come from BuildEtherCatDataFlags(checkUserData). Passing any data
         // object other than an EtherCatDeviceData sends null to EcDeviceDtm.
         var changeFlags = EtherCatDeviceData.BuildEtherCatDataFlags(checkUserData);
         return EcDeviceDtm.WriteEtherCatData(changeFlags, data as EtherCatDeviceData, updateCtkConfig);
      }

      /// <summary>
      /// Turns a map of PDO index to "assigned" into a map of PDO index to sync manager index,
      /// where null means unassigned. For example, with {0x1600:true, 0x1601:false}, isOutput true,
      /// the output SM at list position 2 and no default SM found for 0x1600, the result is
      /// {0x1600:2, 0x1601:null}.
      /// </summary>
      protected void ChangePdoAssignment(Dictionary<ushort, bool> assignments, bool isOutput, bool fromSettingsTab = true)
      {
         if (EcDeviceDtm.GetSlave() == null)
         {
            return;
         }

         // The sequence is turned into a list so that IndexOf gives the SM's position, and that
         // position is the SM number passed on.
         var syncManagers = EcDeviceDtm.GetSyncManagers().ToList();
         // Only the first SM of the requested direction is used: EOutputs for outputs and EInputs
         // for inputs.
         var targetSm = syncManagers.FirstOrDefault(
             s => s.SmType == (isOutput ? ESyncManagerType.EOutputs : ESyncManagerType.EInputs));
         // A device with no SM of that direction leaves its assignments unchanged.
         if (targetSm == null)
         {
            return;
         }

         var smIndex = syncManagers.IndexOf(targetSm);

         Dictionary<ushort, byte?> dict = new Dictionary<ushort, byte?>();
         foreach (var keyValuePair in assignments)
         {
            if (keyValuePair.Value)
            {
               // A default SM found for the PDO takes priority over the SM index of the requested
               // direction.
               var findDefaultSm = this.TryToFindDefaultSm(keyValuePair.Key);
               if (findDefaultSm != null)
               {
                  dict.Add(keyValuePair.Key, (byte)findDefaultSm);
               }
               else
               {
                  dict.Add(keyValuePair.Key, (byte)smIndex);
               }
            }
            else
            {
               // A false entry stores null, which ChangePdoAssignmentsEx receives as "remove from
               // its SM".
               dict.Add(keyValuePair.Key, null);
            }
         }

         EcDeviceDtm.ChangePdoAssignmentsEx(dict, fromSettingsTab);
      }

      /// <summary>
      ///   Adds a user function.
      /// </summary>
      /// <param name="function">The function.</param>
      /// <param name="callBack">The call back.</param>
      protected void AddUserFunction(string function, Func<bool> callBack)
      {
         // Registration is delegated to a static helper on EtherCatCommunicationDtm, which
         // receives this DTM as the owner.
         EtherCatCommunicationDtm.AddUserFunction(this, function, callBack);
      }

      /// <summary>
      /// Wraps one text in a single-element Localized array tagged with the culture's LCID.
      /// ToDevice uses it to give the skeleton device a name that SelectCulture can find again.
      /// </summary>
      private Localized[] GetLocalizedName(string text, CultureInfo culture)
      {
         return new[]
         {
            new Localized
            {
               LcId = culture.LCID,
               LcIdSpecified = true,
               Value = text
            }
         };
      }

      /// <summary>
      /// With a null culture it returns the first text without an LCID, or texts[0] when every text
      /// has one. With a culture it returns only an exact LCID match and otherwise null, which lets
      /// the caller fall through to the next step of its chain.
      /// </summary>
      private string SelectCulture(Localized[] texts, CultureInfo culture)
      {
         if (culture == null)
         {
            foreach (var text in texts)
            {
               if (!text.LcIdSpecified)
               {
                  return text.Value;
               }
            }
            // Reached only when every text carries an LCID. The array must not be empty here,
            // which the public overload ensures.
            return texts[0].Value;
         }

         var lcid = culture.LCID;
         foreach (var text in texts)
         {
            if (text.LcIdSpecified && text.LcId == lcid)
            {
               return text.Value;
            }
         }
         return null;
      }

      internal string GetLanguageTag()
      {
         // The LCID is written in decimal, so 1031 gives "1031". An LCID of zero or less falls
         // back to the fixed "1033".
         if (CurrentCulture.LCID > 0)
         {
            return "" + CurrentCulture.LCID;
         }

         return "1033";
      }

      /// <summary>
      /// Returns null for a null or empty array. Otherwise it tries the exact culture, then the
      /// parent culture, then the untagged text, then the first text. For example, with texts
      /// tagged 7 and 1033 and current culture de-DE (1031), there is no exact match, the parent
      /// "de" has LCID 7, and that text is returned.
      /// </summary>
      internal string SelectCulture(Localized[] texts)
      {
         if (texts == null)
         {
            return null;
         }

         if (texts.Length == 0)
         {
            return null;
         }

         return SelectCulture(texts, CurrentCulture)
             ?? SelectCulture(texts, CurrentCulture.Parent)
             ?? SelectCulture(texts, null)
             ?? texts.First().Value;
      }

      #region ioChannelPersistence

      /// <summary>
      ///   Used to save the configured IoChannels together with the other dtm persisten data.
      ///   IoChannels are configured in the MarkupExtensions made in the listeditor.
      ///   The listeditor calls the ioChannel's iochannelhandler to operate, so the dtms channelmanager
      ///   must even be available, when the user interface is not open and the layout thread is
      ///   no longer involved. All that does not comply the the dtm concept of FDT.
      ///   Additionally to save the configuration like in other dtm's is complicated. Here the channels
      ///   are build artificially by internal methods, not intended by fdt.
      ///   That is why we used this simple byte array witch contains our iochannels if we change the ioDtm
      ///   without any inital mappig...first we hold this part of information within
      ///   the ioChannels and build them new dynamically whenever needed.
      /// </summary>
      [DtmPersistency]
      public byte[] EthercatIoChannelsAsBytes
      {
         // Returns the array reference itself, not a copy.
         get { return _ioChannelsAsBytes; }
         set
         {
            // An assignment with the same content is ignored, so it neither takes the parameter
            // lock nor marks a change. An assignment to or from null always goes through.
            if (_ioChannelsAsBytes != null && value != null && _ioChannelsAsBytes.SequenceEqual(value))
            {
               return;
            }

            // The write happens under the parameter lock, and releasing it with true marks the DTM
            // parameters as changed so the new bytes are saved.
            WaitForParameterAccess();
            _ioChannelsAsBytes = value;
            ReleaseParameterAccess(true);
         }
      }

      /// <summary>
      /// represents the last known system tag of the device
      /// to check, if the device was moved by the user
      /// </summary>
      [DtmPersistency]
      public string LastKnownSystemTag
      {
         get { return _lastKnownSystemTag; }
         set
         {
            // SequenceEqual on strings compares character by character, which is an ordinal
            // comparison. The same skip rule as EthercatIoChannelsAsBytes applies.
            if (_lastKnownSystemTag != null && value != null && _lastKnownSystemTag.SequenceEqual(value))
            {
               return;
            }

            WaitForParameterAccess();
            _lastKnownSystemTag = value;
            ReleaseParameterAccess(true);
         }
      }

      /// <summary>
      ///   See beckhoff ladder library for reference.
      /// </summary>
      private const int BufferOffset = 10;

      /// <summary>
      ///   See beckhoff ladder library for reference.
      /// </summary>
      private const int BitsPerByte = 8;

      #endregion

      #region landalia specific

      /// <summary>
      /// Compares the live vendor ID from EcDeviceDtm with the public vendor constant.
      /// </summary>
      public bool IsLandaliaDevice
      {
         get { return EcDeviceDtm.GetVendorId() == LandaliaVendorId; }
      }

      /// <summary>
      ///   The reference of the current communication connection.
      /// </summary>
      public Guid CommunicationReference { get; private set; }

      private static readonly Base.Description.BusProtocol EthercatRequired = new Base.Description.BusProtocol(BusProtocols.EtherCAT, ChannelTypes.Required);

      /// <summary>
      /// Static protocol descriptors that CreateBusProtocols chooses from. Each pairs EtherCAT with
      /// a physical layer and marks it as required, for the device's own upstream port, or
      /// supported, for a downstream port.
      /// </summary>
      private static readonly Base.Description.BusProtocol EthernetRequired = new Base.Description.BusProtocol(BusProtocols.EtherCAT,
          PhysicalLayers.Ethernet, ChannelTypes.Required);

      private static readonly Base.Description.BusProtocol EBusRequired = new Base.Description.BusProtocol(BusProtocols.EtherCAT,
          PhysicalLayers.EBusBackPlane, ChannelTypes.Required);

      private static readonly Base.Description.BusProtocol EBusSupported = new Base.Description.BusProtocol(BusProtocols.EtherCAT,
          PhysicalLayers.EBusBackPlane, ChannelTypes.Supported);

      private static readonly Base.Description.BusProtocol EBusCableRequired = new Base.Description.BusProtocol(BusProtocols.EtherCAT,
          PhysicalLayers.EBusCable, ChannelTypes.Required);

      private static readonly Base.Description.BusProtocol EBusCableSupported = new Base.Description.BusProtocol(BusProtocols.EtherCAT,
          PhysicalLayers.EBusCable, ChannelTypes.Supported);

      /// <summary>
      /// Vendor ID that most of the product predicates below require.
      /// </summary>
      protected const uint ManufacturerIdBeckhoff = 2;

      /// <summary>
      /// Each predicate is true only when both the vendor and the product code match exactly.
      /// Revision numbers play no part.
      /// </summary>
      protected static bool IsEL6731(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdBeckhoff && productCode == ProductCodeEL6731;
      }

      protected static bool IsEL6752(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdBeckhoff && productCode == ProductCodeEL6752;
      }

      protected static bool IsEL6692(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdBeckhoff && productCode == ProductCodeEL6692;
      }

      protected static bool IsEl6201(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdBeckhoff && productCode == ProductCodeEL6201;
      }

      protected static bool IsEL6695(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdBeckhoff && productCode == ProductCodeEL6695;
      }

      protected static bool IsEL6695Primary(uint manufacturerId, uint productCode)
      {
         // Primary and secondary codes are matched for both the Beckhoff and the Landalia vendor
         // IDs.
         return (manufacturerId == ManufacturerIdBeckhoff || manufacturerId == LandaliaVendorId) && productCode == ProductCodeEL6695Primary;
      }

      protected static bool IsEL6695Secondary(uint manufacturerId, uint productCode)
      {
         return (manufacturerId == ManufacturerIdBeckhoff || manufacturerId == LandaliaVendorId) && productCode == ProductCodeEL6695Secondary;
      }

      protected const uint ManufacturerIdSigmatek = 0x000088FA;

      /// <summary>
      /// Public, so callers outside this class can apply the same vendor/product test.
      /// </summary>
      public static bool IsVaran(uint manufacturerId, uint productCode)
      {
         return manufacturerId == ManufacturerIdSigmatek && productCode == ProductCodeVBC121K;
      }

      /// <summary>
      /// Called once per ESI device in LoadDeviceDescriptions, and a false result leaves that
      /// device out of this DTM's catalog. The listed product pairs return false here, so derived
      /// DTMs have to override this to accept them. The revision number is not examined here.
      /// </summary>
      protected virtual bool AllowDevice(uint manufactuerId, uint productCode, uint revisionNumber)
      {
         if (IsEL6731(manufactuerId, productCode) || IsEL6752(manufactuerId, productCode))
         {
            return false;
         }
         if (IsEL6692(manufactuerId, productCode) || IsEL6695(manufactuerId, productCode) || IsVaran(manufactuerId, productCode))
         {
            return false;
         }

         if (IsEl6201(manufactuerId, productCode))
         {
            return false;
         }

         return true;
      }

      #endregion

      /// <summary>
      ///   Parses the fieldbus frame.
      /// </summary>
      /// <param name="fieldbusFrame">The fieldbus frame.</param>
      /// <returns></returns>
      public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
      {
         // Parses the frame text into the EtherCAT communication schema root that Connected and
         // Disconnected later cast back.
         return FDTEtherCATCommunicationRoot.Parse(fieldbusFrame);
      }

      /// <summary>
      ///   Called when the connect response is arrived.
      /// </summary>
      /// <param name="connectResponse">The connect response.</param>
      /// <returns></returns>
      public override bool Connected(IXmlSerializable connectResponse)
      {
         // The cast throws if the response is not the EtherCAT communication root produced by
         // ParseFieldbusFrame.
         var communication = (FDTEtherCATCommunicationRoot)connectResponse;

         var error = communication.ConnectResponse.fdt_CommunicationError;
         // The communication reference is kept only on success. A failed connect resets it to
         // Guid.Empty, and every later request sends the reference it holds.
         CommunicationReference = error == null ? communication.ConnectResponse.communicationReference : Guid.Empty;
         if (error != null)
         {
            string id;
            // The first four bytes of the error code are read as an Int32 in machine byte order.
            // One specific code selects its own message id, and every other code reports the
            // generic unknown message.
            var code = BitConverter.ToInt32(error.errorCode, 0);
            if (code == -1743716322)
            {
               id = "valvovia_Core_301";
            }
            else
            {
               id = "valvovia_unknown";
            }

            DtmMessageNotifier.NotifyError(id);
         }

         // Returns true only when the response carried no communication error.
         return error == null;
      }

      /// <summary>
      ///   Raises the <see cref="E:CatalogScanFinished"/> event.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
      private void OnCatalogScanFinished(object sender, System.EventArgs e)
      {
         // Ends the ESI event subscription that OnCatalogScanStarted opened.
         _esiNotifier.UnsubscribeFromEsiEvents();
      }

      /// <summary>
      ///   Raises the <see cref="E:CatalogScanStarted"/> event.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
      private void OnCatalogScanStarted(object sender, System.EventArgs e)
      {
         // Subscribes before the cache is rebuilt, so notifications raised during BuildCache(true)
         // are received.
         _esiNotifier.SubscribeToEsiEvents();
         EcCtk.Instance.EsiCache.BuildCache(true);
      }

      /// <summary>
      ///   Loads the device descriptions from the specified <see cref="stream" />.
      /// </summary>
      /// <param name="stream">The stream.</param>
      /// <param name="path">The path.</param>
      /// <returns>IEnumerable&lt;DeviceDescription&gt;.</returns>
      protected override IEnumerable<BelneVel.Dtms.Base.Description.DeviceDescription> LoadDeviceDescriptions(Stream stream,
          string path)
      {
         // The description date stays DateTime.MinValue when the path does not exist on disk, for
         // example when only a stream is available.
         var time = DateTime.MinValue;

         if (File.Exists(path))
         {
            time = File.GetLastWriteTime(path);
         }

         var list = new List<BelneVel.Dtms.Base.Description.DeviceDescription>();
         IEnumerable<EcEsiDevice> esiDevices;
         // When the ESI cache is disabled, the stream is parsed directly and one EcEsiDevice is
         // built per device in the file. Otherwise the cache is looked up by path, and the stream
         // is not read at all.
         if (EcCtk.DisableEsiCache)
         {
            var parsedDevices = new List<EcEsiDevice>();
            var esiFile = EcCtk.Instance.EsiCache.EsiManager.ParseEsiFile(stream, path, EcEsiCache.LanguageTag, EcCtk.Instance.EsiCache.EsiCacheHandler, false, null, null);
            if (esiFile != null)
            {
               foreach (var esiDevice in esiFile.EsiFile.Devices)
               {
                  parsedDevices.Add(new EcEsiDevice
                  {
                     VendorId = esiFile.EsiFile.Vendor.Id,
                     VendorName = esiFile.EsiFile.Vendor.Name,
                     ProductCode = esiDevice.ProductCode,
                     RevisionNo = esiDevice.RevisionNo,
                     Name = EcCtk.PatchEsiDeviceDescription(esiDevice.Description),
                     ImageData = esiDevice.ImageData ?? (esiFile.EsiFile.Vendor != null ? esiFile.EsiFile.Vendor.ImageData : null),
                     Physics = esiDevice.Physics,
                     InfoReference = esiFile.EsiFile.References.ToArray()
                  });
               }
            }
            esiDevices = parsedDevices;
         }
         else
         {
            esiDevices = EcCtk.Instance.EsiCache.ParseEsiFile(path);
         }

         // Each ESI device becomes its own description. Devices whose physics yield no protocol,
         // with no underlying protocols added, are skipped, and so are devices that AllowDevice
         // rejects.
         foreach (var device in esiDevices)
         {
            // make one functional dtm for each ESI description
            var busProtocols = CreateBusProtocols(device);
            busProtocols.AddRange(UnderlayingBusProtocols);
            // The list can only be empty when Physics is empty or starts with an unknown letter
            // and UnderlayingBusProtocols is empty.
            if (busProtocols.Count == 0)
            {
               continue;
            }

            if (!AllowDevice(device.VendorId, device.ProductCode, device.RevisionNo))
            {
               continue;
            }

            // Version takes the low 16 bits of the revision number as the first part and the high
            // 16 bits as the second. For example, RevisionNo 0x00120005 gives "V5.18".
            var description = new BelneVel.Dtms.Base.Description.DeviceDescription
            {
               BusProtocols = busProtocols,
               Date = time,
               DeviceDescriptionFile = path,
               DeviceIcon = IconFactory.CreateIcon(device.ImageData) ?? Base.Description.DtmIconFactory.GetDtmIcon(busProtocols),
               DeviceTypeId = device.ProductCode,
               DtmSpecificData = null,
               ManufacturerId = device.VendorId,
               Name = device.Name,
               SubDeviceTypeId = device.RevisionNo,
               Variants = null,
               Vendor = device.VendorName,
               Version = string.Format("V{0}.{1}", device.RevisionNo & 0xffff, (device.RevisionNo >> 16)),
            };

            list.Add(description);
         }

         return list;
      }

      /// <summary>
      /// The first physics letter chooses the required protocol: Y for Ethernet, B for
      /// EBusCableRequired and K for EBusRequired. Later letters add supported ones. Traces: "YK"
      /// gives Ethernet plus EBusSupported, "BK" gives EBusCableRequired plus EBusSupported, "KB"
      /// gives EBusRequired plus EBusCableSupported, and "KK" and "BB" give only the required
      /// entry.
      /// </summary>
      private static List<Base.Description.BusProtocol> CreateBusProtocols(EcEsiDevice device)
      {
         var physics = device.Physics;
         var busProtocols = new List<Base.Description.BusProtocol>();
         // Trimming means leading and trailing spaces never decide the first letter.
         physics = physics == null ? null : physics.Trim();
         if (string.IsNullOrEmpty(physics))
         {
            return busProtocols;
         }

         var busCableRequired = false;
         var eBusRequired = false;

         switch (physics[0])
         {
            case 'Y':
            case 'y':
               busProtocols.Add(EthernetRequired);
               break;

            case 'B':
            case 'b':
               busProtocols.Add(EBusCableRequired);
               eBusRequired = true;
               break;

            case 'K':
            case 'k':
               busProtocols.Add(EBusRequired);
               busCableRequired = true;
               break;

            // An unrecognised first letter yields an empty list, even when later letters are
            // valid.
            default:
               return busProtocols;
         }

         var length = physics.Length;
         var isEBusSupported = false;
         var isEBusCableSupported = false;
         for (var i = 1; i < length; i++)
         {
            // Characters other than Y, K, B and space fall through the switch without effect.
            switch (physics[i])
            {
               case ' ':
               case 'Y':
               case 'y':
                  break;

               case 'K':
               case 'k':
                  isEBusSupported = true;
                  break;

               case 'B':
               case 'b':
                  isEBusCableSupported = true;
                  break;
            }
         }

         // A supported E-Bus port is listed only when the first letter was not K.
         if (isEBusSupported)
         {
            if (!busCableRequired)
            {
               busProtocols.Add(EBusSupported);
            }
         }

         // A supported E-Bus cable port is listed only when the first letter was not B.
         if (isEBusCableSupported)
         {
            if (!eBusRequired)
            {
               busProtocols.Add(EBusCableSupported);
            }
         }

         return busProtocols;
      }

      #region internal logic

      /// <summary>
      ///   Paths the of dependent files.
      /// </summary>
      protected override string[] PathsOfDependentFiles
      {
         get
         {
            // Lists the InfoReference paths of the loaded ESI device, dropping null and duplicate
            // entries. It needs Load to have set DeviceDescriptionFile.
            var list = new List<string>();
            if (DeviceDescriptionFile.InfoReference != null)
            {
               foreach (var file in DeviceDescriptionFile.InfoReference)
               {
                  list.AddIfNotNullAndNotContained(file);
               }
            }

            return list.ToArray();
         }
      }

      /// <summary>
      ///   Configures the DTM when userdefinedbus is available and restores the IoChannels.
      /// </summary>
      private void ReloadUserDefinedBusDescription()
      {
         // Without parameters, neither the functions nor the channels are touched.
         if (UserDefinedBus == null)
         {
            return;
         }
         // Runs once after each Load, because Load resets deviceReloaded.
         if (!deviceReloaded)
         {
            deviceReloaded = true;

            // Removing all four first means that the adds below never duplicate a function,
            // whichever of them were present before.
            Functions.Remove(FoeUploadFunction);
            Functions.Remove(FoeDownloadFunction);
            Functions.Remove(SetFSoESlaveAddressFunction);

            Functions.Remove(SetAliasAddressFunction);

            var commDtm = EcDeviceDtm.GetCommunicationDtm();

            if (EcDeviceDtm.IsSupported(EFeature.EFoe))
            {
               Functions.Add(FoeUploadFunction);
               Functions.Add(FoeDownloadFunction);
            }

            // The FSoE address function needs both the device feature and a controller version of
            // 8.3 or later on the communication DTM.
            if (EcDeviceDtm.IsSupported(EFeature.EWriteFSoESlaveAddress) && commDtm.GetDtm().ControllerVersion >= new Version(8, 3))
            {
               Functions.Add(SetFSoESlaveAddressFunction);
            }

            if (commDtm.GetDtm().DtmProxy.OriginalName == ExtensionBusInstanceName)
            {
               Functions.Add(SetAliasAddressFunction);
            }
         }

         // Channels are refreshed on every call. CreateIoChannels itself decides whether a rebuild
         // is needed.
         CreateIoChannels();
      }

      /// <summary>
      ///   Updates the IoChannels according to <see cref="UserDefinedBus" />.
      /// </summary>
      private void CreateIoChannels()
      {
         // The first call after load always rebuilds. Later calls rebuild only when the identity
         // settings, the DC or either PDO list differs from the copy held in UserDefinedBus. When
         // CreateIoChannelsAfterLoad has already restored the channels from bytes, it sets the
         // flag, so the first call here rebuilds only on a change.
         var settings = EcDeviceDtm.GetSettings();
         var dc = EcDeviceDtm.GetDc();

         // Null lists come back when there is no slave, no communication DTM, or no PDO in that
         // direction.
         var rxPdos = GetPdos(this, true);
         var txPdos = GetPdos(this, false);

         var create = false;

         if (!_createdIoChannelsAfterLoad)
         {
            _createdIoChannelsAfterLoad = true;
            create = true;
         }
         if (!create)
         {
            // Each current value is compared with what the previous rebuild stored in
            // UserDefinedBus. PDO lists are compared through PropertiesListChanged with the
            // property list "fmmu,Exclude".
            if (SettingsChanged(UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity, settings)
                || DcChanged(UserDefinedBus.ecat_EtherCAT.DistributedClock, dc)
                || EtherCatDeviceData.PropertiesListChanged(UserDefinedBus.ecat_EtherCAT.RxPdoList, rxPdos, "fmmu,Exclude")
                || EtherCatDeviceData.PropertiesListChanged(UserDefinedBus.ecat_EtherCAT.TxPdoList, txPdos, "fmmu,Exclude"))
            {
               create = true;
            }
         }

         if (create)
         {
            // The lock is held until ReleaseParameterAccess(true) below, so the stored settings,
            // PDO lists, SMs and persisted channel bytes change together.
            WaitForParameterAccess();
            if (settings != null)
            {
               BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm.ConvertFromSettings(settings,
                   UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity);
            }

            if (dc != null)
            {
               var fDt = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.DistributedClock();
               BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm.ConvertFromDc(dc, fDt);
               UserDefinedBus.ecat_EtherCAT.DistributedClock = fDt;
            }

            // The stored lists become the baseline for the next change check.
            UserDefinedBus.ecat_EtherCAT.RxPdoList = rxPdos;
            UserDefinedBus.ecat_EtherCAT.TxPdoList = txPdos;
            UserDefinedBus.ecat_EtherCAT.Sm = GetSyncManagers();

            var pdos = EcDeviceDtm.GetPdos().ToArray();
            var variables = EcDeviceDtm.GetVariables(false).ToArray();

            var ethercatIoChannels = new EcIoChannels();

            // All channels are deleted before the rebuild, so channels recreated under the same
            // names replace the old ones instead of adding to them.
            Channels.DeleteAllIoChannels();
            //pdos
            var slotFinder = create ? new SlotFinder(EcDeviceDtm) : null;
            // Inputs pair the TxPdoList parameters with the non-output PDOs and input variables,
            // and outputs pair RxPdoList with the output PDOs and output variables. Both share one
            // EcIoChannels collection that is persisted afterwards.
            CreateIoChannels(UserDefinedBus.ecat_EtherCAT.TxPdoList, pdos.Where(p => !p.IsOutput).ToArray(),
                variables.Where(v => v.IsInput).ToArray(),
                signalType.Input, slotFinder, ethercatIoChannels);

            CreateIoChannels(UserDefinedBus.ecat_EtherCAT.RxPdoList, pdos.Where(p => p.IsOutput).ToArray(),
                variables.Where(v => !v.IsInput).ToArray(),
                signalType.Output, slotFinder, ethercatIoChannels);

            // restore the iochannel info and persist it.
            EthercatIoChannelsAsBytes = ethercatIoChannels.ToBytes();
            // Recording the system tag lets OnContainerChanged later detect that the DTM moved.
            LastKnownSystemTag = SystemTag;
            ReleaseParameterAccess(true);
         }
      }

      protected override bool EnableFreeTopology
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      ///   Checks, if the config (Settings or DC) has changed
      /// </summary>
      /// <returns></returns>
      private static bool SettingsChanged(BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.EtherCATDeviceIdentity setting1,
          BelneVel.Dtms.EtherCat.Ctk.EcSettings setting2)
      {
         // Reports unchanged when both are null and changed when only one is null. Otherwise the
         // live settings are converted into a fresh identity object and the check flags and
         // useLrdLwr are compared field by field.
         if (setting1 == null && setting2 == null)
         {
            return false;
         }

         if (setting1 == null || setting2 == null)
         {
            return true;
         }

         var settings = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.EtherCATDeviceIdentity();
         BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm.ConvertFromSettings(setting2, settings);

         if (setting1.checkVendorId == settings.checkVendorId && setting1.checkProductCode == settings.checkProductCode &&
             setting1.checkSerialNumber == settings.checkSerialNumber && setting1.checkRevisionNumber == settings.checkRevisionNumber &&
             setting1.useLrdLwr == settings.useLrdLwr && setting1.checkVendorId == settings.checkVendorId &&
             setting1.checkVendorId == settings.checkVendorId)
         {
            return false;
         }

         return true;
      }

      private static bool DcChanged(BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.DistributedClock dc1,
          BelneVel.Dtms.EtherCat.Ctk.EcDc dc2)
      {
         // Same null rules as SettingsChanged. The live DC is converted into the schema type and
         // its enable flag, activation, reference clock and both sync cycle and shift times are
         // compared.
         if (dc1 == null && dc2 == null)
         {
            return false;
         }

         if (dc1 == null || dc2 == null)
         {
            return true;
         }

         var dc = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.DistributedClock();
         BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm.ConvertFromDc(dc2, dc);

         if (dc1.enabled == dc.enabled
             && dc1.assignActivate == dc.assignActivate
             && dc1.unknownFrmw == dc.unknownFrmw
             && dc1.referenceClock == dc.referenceClock
             && dc1.sync0CycleTime == dc.sync0CycleTime
             && dc1.sync1CycleTime == dc.sync1CycleTime
             && dc1.sync0ShiftTime == dc.sync0ShiftTime
             && dc1.sync1ShiftTime == dc.sync1ShiftTime)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Builds the channels of one direction. Each variable is matched to its PDO description, its
      /// parameter PDO and the PDO entry at the same index and subindex. A variable that fails any
      /// of these matches produces no channel.
      /// </summary>
      private void CreateIoChannels(BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Pdo[] pdoArray,
          BelneVel.Dtms.EtherCat.Ctk.EcPdo[] pdoList, BelneVel.Dtms.EtherCat.Ctk.EcVariable[] variables, signalType signalType,
          ISlotFinder slotFinder, EcIoChannels ethercatIoChannels)
      {
         if (pdoArray == null)
         {
            return;
         }

         foreach (var variable in variables)
         {
            var pdoDescription = pdoList.FirstOrDefault(p => p.Index == variable.PdoIndex);
            if (pdoDescription != null)
            {
               var pdo = pdoArray.FirstOrDefault(p => p.odIndex == pdoDescription.Index);
               if (pdo != null)
               {
                  // GetPdoIndex gives the position of the PDO in the parameter array, which the
                  // channel stores instead of the object index.
                  var pdoIndex = pdoArray.GetPdoIndex(pdoDescription.Index);
                  BelneVel.Dtms.EtherCat.Ctk.EcPdoEntry entry = null;
                  var entryList =
                      pdoDescription.Entries.Where(e => variable.PdoEntryIndex == e.Index && e.SubIndex == variable.PdoEntrySubIndex).ToList();
                  if (entryList.Count != 0)
                  {
                     // With exactly one matching entry there is no ambiguity.
                     if (entryList.Count == 1)
                        entry = entryList[0];
                     if (entryList.Count > 1)
                     {
                        //we are in trouble, and select the one with the right position in the entries
                        //list of the pdo, if we would not, always the same iochannel would refer to
                        //the same pdo entry in the process image
                        entry = entryList[0];
                        int index = pdoDescription.Pdo.PdoEntries.IndexOf(variable.PdoEntry);
                        if ((index != -1) && (entryList.Count > index))
                           entry = entryList[index];
                     }
                     if (entry != null)
                     {
                        // The channel counts as assigned to an SM only when the PDO has an SM and
                        // the entry index is not zero.
                        var isAssingedSM = pdoDescription.SyncManager.HasValue && entry.Index != 0;

                        string name;

                        uint slotIndex;
                        // When a slot is found, the name is prefixed with the slot index as two
                        // digits. For example, slot 3 and entry "Status" give "03:Status".
                        if (slotFinder != null && slotFinder.TryGetSlotIndex(pdoDescription, out slotIndex))
                        {
                           name = string.Format("{0:00}:{1}", slotIndex, entry.Name.Escape());
                        }
                        else
                        {
                           name = entry.Name.Escape();
                        }
                        // An entry without a name still gets a channel, named "Unused".
                        if (string.IsNullOrEmpty(name)) name = "Unused";

                        // adjust offset for bit aligned variables with respect to the minimum offset of all.
                        var offset = variable.Offset;
                        // Offsets become relative to the smallest offset among this PDO's
                        // variables of the same direction. For example, variables at 96, 104 and
                        // 112 give channels at 0, 8 and 16.
                        var all = variables.Where(v => (v.PdoIndex == pdo.odIndex) && (v.IsInput == (signalType == signalType.Input))).ToArray();

                        if (all.Any())
                        {
                           offset -= all.Min(v => v.Offset);
                        }

                        // An entry with no data type, or the type "UNKNOWN", gets one channel
                        // without signal information. Otherwise each signal that DataType.Parse
                        // returns gets a channel, and the offset moves on by its bit length. For
                        // example, signals of 1, 1 and 6 bits starting at 8 land at 8, 9 and 10.
                        if (entry.DataType == null || entry.DataType.ToUpper().Equals("UNKNOWN"))
                        {
                           var ioChannel = (EtherCatIoChannel)Channels.CreateChannel(typeof(EtherCatIoChannel), name);
                           ioChannel.Initialize(entry, offset, pdoIndex, signalType, null, isAssingedSM);
                           ethercatIoChannels.AddFdtChannel(ioChannel, name, isAssingedSM);
                        }
                        else
                        {
                           foreach (var signal in DataType.Parse(entry.DataType, name))
                           {
                              var ioChannel = (EtherCatIoChannel)Channels.CreateChannel(typeof(EtherCatIoChannel), signal.Name);
                              ioChannel.Initialize(entry, offset, pdoIndex, signalType, signal, isAssingedSM);
                              ethercatIoChannels.AddFdtChannel(ioChannel, signal.Name, isAssingedSM);
                              offset += signal.BitLength;
                           }
                        }
                     }
                     // The parameter PDO's bit length is overwritten from the description whenever
                     // at least one entry matched, even if no channel was created.
                     pdo.fdt_bitLength = pdoDescription.BitLen;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Called from the UserDefinedBus setter when persisted parameters arrive. With no PDOs at
      /// all it marks the load as handled. With no persisted bytes it leaves the flag false, so the
      /// next CreateIoChannels rebuilds everything. Otherwise it recreates every channel from the
      /// stored bytes.
      /// </summary>
      private void CreateIoChannelsAfterLoad()
      {
         if ((userDefinedBus.ecat_EtherCAT.RxPdoList == null || userDefinedBus.ecat_EtherCAT.RxPdoList.Length == 0)
             && (userDefinedBus.ecat_EtherCAT.TxPdoList == null || userDefinedBus.ecat_EtherCAT.TxPdoList.Length == 0))
         {
            _createdIoChannelsAfterLoad = true;
            return;
         }

         if (_ioChannelsAsBytes == null || _ioChannelsAsBytes.Length == 0)
         {
            return;
         }

         _createdIoChannelsAfterLoad = true;

         WaitForParameterAccess();

         // Holding Channels.SyncRoot keeps other users of the channel collection from seeing it
         // half deleted and half rebuilt.
         lock (Channels.SyncRoot)
         {
            Channels.DeleteAllIoChannels();

            var ethercatIoChannels = EcIoChannels.FromBytes(_ioChannelsAsBytes);
            foreach (var channelinfo in ethercatIoChannels.Channels)
            {
               // Each channel is recreated with its stored FDT name and display name and
               // initialised only from the persisted info, without consulting the PDO model.
               var ioChannel = (EtherCatIoChannel)Channels.CreateChannel(typeof(EtherCatIoChannel), channelinfo.FdtName, channelinfo.Name);
               ioChannel.Initialize(channelinfo);
            }
         }

         ReleaseParameterAccess(true);
      }

      /// <summary>
      /// Set when the DTM reaches the Created state. OnContainerChanged does nothing until this is
      /// true.
      /// </summary>
      private bool _configStateExistingCreated;
      /// <summary>
      /// True once channels exist for the current load, either restored from bytes or built by
      /// CreateIoChannels.
      /// </summary>
      private bool _createdIoChannelsAfterLoad;
      /// <summary>
      /// Persisted channel description written by CreateIoChannels and read back by
      /// CreateIoChannelsAfterLoad.
      /// </summary>
      private byte[] _ioChannelsAsBytes;

      /// <summary>
      ///   Gets the sync managers as parameters.
      /// </summary>
      private BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm[] GetSyncManagers()
      {
         // Keeps the order of EcDeviceDtm's sync managers, so an element's position equals the SM
         // number used in PDO assignments.
         return EcDeviceDtm.GetSyncManagers().Select(sm => ConvertSyncManagerType(sm.SmType)).ToArray();
      }

      /// <summary>
      ///   Converts the sync manager type into a parameter sync manager.
      /// </summary>
      private BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm ConvertSyncManagerType(ESyncManagerType esmType)
      {
         // Any SM type other than the four mailbox and process-data types is stored as Unused.
         switch (esmType)
         {
            case ESyncManagerType.EMboxOut:
               return new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm { smType = smType.MBoxOut };
            case ESyncManagerType.EMboxIn:
               return new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm { smType = smType.MBoxIn };
            case ESyncManagerType.EOutputs:
               return new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm { smType = smType.Outputs };
            case ESyncManagerType.EInputs:
               return new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm { smType = smType.Inputs };
            default:
               return new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Sm { smType = smType.Unused };
         }
      }

      /// <summary>
      ///   Gets the pdos.
      /// </summary>
      /// <param name="dtm">The DTM.</param>
      /// <param name="forOutput">if set to <c>true</c> [for output].</param>
      /// <returns>Pdo[][].</returns>
      public static BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Pdo[] GetPdos(GenericEtherCatDeviceDtm dtm, bool forOutput)
      {
         // Returns null when there is no slave, no communication DTM, no PDO list or no PDO in the
         // requested direction. The channel builder treats a null array as "nothing to create".
         if (dtm.EcDeviceDtm.GetSlave() == null)
         {
            return null;
         }

         var commDtm = dtm.EcDeviceDtm.GetCommunicationDtm();

         if (commDtm == null)
         {
            return null;
         }

         // The process image size is needed to place output PDOs after the input area.
         var imageByteSize = commDtm.GetProcessImageByteSize();

         var ecPdos = dtm.EcDeviceDtm.GetPdos();

         if (ecPdos == null)
         {
            return null;
         }

         // The PDO's SM number, if it has one, sets both fmmuSpecified and smSpecified. Without
         // one, sm is written as 0 but marked unspecified.
         var pdos = ecPdos.Where(ecPdo => ecPdo.IsOutput == forOutput).Select(ecPdo => new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Pdo
         {
            fdt_bitPositionSpecified = false,
            fdt_bitPosition = 0,
            Exclude = ecPdo.Excludes.Select(candidate => new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Exclude
            {
               odIndex = candidate
            }).ToArray(),
            fixed_1 = ecPdo.Fixed,
            fdt_bitLength = ecPdo.BitLen,
            odIndex = ecPdo.Index,
            mandatory = ecPdo.Mandatory.GetValueOrDefault(),
            fdt_name = ecPdo.Name,
            fmmuSpecified = ecPdo.SyncManager.HasValue,
            sm = ecPdo.SyncManager.GetValueOrDefault(),
            smSpecified = ecPdo.SyncManager.HasValue,
            su = 0
         }).ToArray();

         if (pdos.Length == 0)
         {
            return null;
         }

         var variables = dtm.EcDeviceDtm.GetVariables(true).ToArray();

         foreach (var pdo in pdos)
         {
            var all =
                variables.Where(v => (v.PdoIndex == pdo.odIndex) && (v.IsInput == !forOutput)).ToArray();

            // A PDO's bit position is the smallest absolute offset among its variables. Outputs
            // are shifted by (imageByteSize + BufferOffset) * 8 bits. For example, an image of 100
            // bytes and a minimum offset of 16 give 16 + 800 + 80 = 896. PDOs without variables
            // keep position 0, marked unspecified.
            if (all.Any())
            {
               pdo.fdt_bitPositionSpecified = true;
               pdo.fdt_bitPosition = all.Min(v => v.AbsOffset);
               if (forOutput)
                  pdo.fdt_bitPosition += imageByteSize * BitsPerByte + BufferOffset * BitsPerByte;
            }
         }

         return pdos;
      }

      /// <summary>
      ///   To device.
      /// </summary>
      /// <param name="esiDevice">The esi device.</param>
      /// <returns>Device.</returns>
      private BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Device ToDevice(EcEsiDevice esiDevice)
      {
         // Builds a skeleton description that carries only the physics and the localized name. It
         // has empty FMMU, SM and PDO arrays and no profile, mailbox, EEPROM or vendor data, so
         // InitializeParameters starts from empty PDO lists.
         return new BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Device
         {
            Physics = esiDevice.Physics,
            Name = GetLocalizedName(esiDevice.Name,CurrentCulture),
            Info = new Info { StateMachine = new Statemachine() },
            Profile = null,
            Fmmu = new BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Fmmu[0],
            SyncManagers = new SyncManager[0],
            SyncUnits = null,
            RxPdo = new PdoDescription[0],
            TxPdo = new PdoDescription[0],
            Mailbox = null,
            Eeprom = null,
            Esc = new Esc(),
            VendorSpecific = null
         };
      }

      /// <summary>
      ///   Finds the esi device.
      /// </summary>
      /// <param name="vendorId">The vendor identifier.</param>
      /// <param name="productCode">The product code.</param>
      /// <param name="revisionNo">The revision no.</param>
      /// <returns>EcEsiDevice.</returns>
      private EcEsiDevice FindEsiDevice(uint vendorId, uint productCode, uint revisionNo)
      {
         // Looks up the shared ESI cache by vendor, product and revision.
         return EcCtk.Instance.EsiCache.FindEsiDevice(vendorId, productCode, revisionNo);
      }

      /// <summary>
      ///   Finds the esi device from stream.
      /// </summary>
      /// <param name="stream">The stream.</param>
      /// <param name="path">The path.</param>
      /// <param name="vendorId">The vendor identifier.</param>
      /// <param name="productCode">The product code.</param>
      /// <param name="revisionNo">The revision no.</param>
      /// <returns>EcEsiDevice.</returns>
      private EcEsiDevice FindEsiDeviceFromStream(Stream stream, string path, uint vendorId, uint productCode, uint revisionNo)
      {
         // Returns null when no communication DTM can be found. Otherwise the communication DTM
         // parses the stream and creates the slave for this DTM.
         var commDtm = EcDeviceDtm.FindCommunicationDtm();
         if (commDtm == null)
         {
            return null;
         }
         return commDtm.CreateSlaveFromStream(this, stream, path, vendorId, productCode, revisionNo);
      }

      /// <summary>
      ///   Called when loading from stream or openenig dtm in frame.
      /// </summary>
      /// <param name="stream">The stream.</param>
      /// <param name="device">The device.</param>
      /// <returns>bool.</returns>
      protected override bool Load(Stream stream, BelneVel.Dtms.Base.Description.DeviceDescription device)
      {
         // Tries three sources in order. A bus-scan device comes from the communication DTM, but
         // only when a container is set. Otherwise the ESI cache is used for the Existing and
         // Loaded states and the stream is parsed in other states. When the cache is disabled, the
         // stream is always parsed. Any miss returns false.
         EcEsiDevice esiDevice = null;
         if (Container != null)
         {
            var commDtm = EcDeviceDtm.FindCommunicationDtm();
            if (commDtm != null)
            {
               esiDevice = commDtm.LoadBusScanDtm(this, device.ManufacturerId, device.DeviceTypeId, device.SubDeviceTypeId);
            }
         }

         if (esiDevice == null)
         {
            // Try to find it using an own ESI cache
            if (!EcCtk.DisableEsiCache)
            {
               if (CurrentState == DtmStates.Existing || CurrentState == DtmStates.Loaded)
               {
                  esiDevice = FindEsiDevice(device.ManufacturerId, device.DeviceTypeId, device.SubDeviceTypeId);
                  if (esiDevice == null)
                  {
                     return false;
                  }
               }
               else
               {
                  esiDevice = FindEsiDeviceFromStream(stream, device.DeviceDescriptionFile, device.ManufacturerId, device.DeviceTypeId,
                      device.SubDeviceTypeId);
                  if (esiDevice == null)
                  {
                     return false;
                  }
               }

            }
            else
            {
               esiDevice = FindEsiDeviceFromStream(stream, device.DeviceDescriptionFile, device.ManufacturerId, device.DeviceTypeId,
                 device.SubDeviceTypeId);
               if (esiDevice == null)
               {
                  return false;
               }
            }
         }
         else
         {
            // Only a bus-scan result overwrites the description, using the same version formula as
            // LoadDeviceDescriptions.
            device.Name = esiDevice.Name;
            device.ManufacturerId = esiDevice.VendorId;
            device.DeviceTypeId = esiDevice.ProductCode;
            device.SubDeviceTypeId = esiDevice.RevisionNo;
            device.Version = string.Format("V{0}.{1}", esiDevice.RevisionNo & 0xffff, (esiDevice.RevisionNo >> 16));
         }

         DeviceDescriptionFile = esiDevice;

         EtherCatDeviceDescription = ToDevice(esiDevice);

         // One "EBus" channel is created for each supported EtherCAT protocol in the description.
         // For example, physics "YK" has one supported entry and gives one channel.
         foreach (var protocol in device.BusProtocols)
         {
            if (protocol.ChannelType == ChannelTypes.Supported && protocol.Protocol == BelneVel.Dtms.Common.BusProtocols.EtherCAT)
            {
               Channels.CreateChannel(typeof(EBusBackPlaneChannel), "EBus");
            }
         }

         // Resetting this makes the next ReloadUserDefinedBusDescription rebuild the user
         // functions for the newly loaded device.
         deviceReloaded = false;

         return true;
      }

      /// <summary>
      ///   Initializes the parameters from the DevicesIdentification.
      /// </summary>
      /// <param name="description">The device description.</param>
      /// <returns>bool.</returns>
      protected override bool InitializeParameters(BelneVel.Dtms.Base.Description.DeviceDescription description)
      {
         // The Tx conversion receives the converted Rx list, and ComputeLengths then works on all
         // three arrays. With the skeleton from ToDevice, both PDO arrays start empty.
         var sm = EtherCatDeviceDescription.SyncManagers.ToParameter().ToArray();
         var rxPdo = EtherCatDeviceDescription.RxPdo.ToParameter(this, BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.FmmuType.Outputs, null).ToArray();
         var txPdo = EtherCatDeviceDescription.TxPdo.ToParameter(this, BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.FmmuType.Inputs, rxPdo).ToArray();

         ParameterHelper.ComputeLengths(this, sm, rxPdo, txPdo);

         var dictionary = EtherCatDeviceDescription.Profile == null ? null : EtherCatDeviceDescription.Profile.Dictionary;

         // Must be set before UserDefinedBus is assigned below, so that the setter does not try to
         // restore channels from persisted bytes.
         deviceAddedFromGui = true;

         UserDefinedBus = new UserDefinedBus
         {
            ecat_EtherCAT =
               new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.EtherCAT
               {
                  Eeprom = EtherCatDeviceDescription.Eeprom.ToParameter(),
                  EtherCATDeviceIdentity =
                     new Common.Xml.FDTEtherCATParameterSchema.EtherCATDeviceIdentity
                     {
                        fdt_name = SelectCulture(EtherCatDeviceDescription.Name),
                        physics = EtherCatDeviceDescription.Physics
                     },
                  EtherCATSlaveController =
                     EtherCatDeviceDescription.Esc.ToParameter(Extensions.Configuration.SlaveRegisters),
                  Fmmu = EtherCatDeviceDescription.Fmmu.ToParameter(),
                  Mailbox = EtherCatDeviceDescription.Mailbox.ToParameter(dictionary),
                  RxPdoList = rxPdo,
                  TxPdoList = txPdo,
                  Sm = sm,
                  StateMachineTimeouts = EtherCatDeviceDescription.Info.StateMachine.Timeout.ToParameter(),
                  VendorSpecific = EtherCatDeviceDescription.VendorSpecific.ToParameter(EtherCatDeviceDescription.Info),
                  Su = EtherCatDeviceDescription.SyncUnits.ToParameter()
               }
         };

         // ESI-specific settings from the CTK, when present, overwrite the identity check flags in
         // the new parameters.
         var settings = EcCtk.Instance.GetEsiSettings(description.ManufacturerId, description.DeviceTypeId, description.SubDeviceTypeId);
         if (settings != null)
         {
            BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm.ConvertFromSettings(settings, UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity);
         }

         return true;
      }

      /// <summary>
      ///   Verify the file
      /// </summary>
      /// <param name="device">The device description.</param>
      /// <returns>String.</returns>
      protected override string GetDeviceDescriptionPath(BelneVel.Dtms.Base.Description.DeviceDescription device)
      {
         return device.DeviceDescriptionFile;
      }

      /// <summary>
      /// Creates the connect request.
      /// </summary>
      public override IXmlSerializable CreateConnectRequest()
      {
         // The connect request identifies this DTM only by its SystemTag.
         return new FDTEtherCATCommunicationRoot
         {
            ConnectRequest = new ConnectRequest
            {
               fdt_systemTag = SystemTag
            }
         };
      }

      /// <summary>
      /// Creates the disconnect request.
      /// </summary>
      public override IXmlSerializable CreateDisconnectRequest()
      {
         return new FDTEtherCATCommunicationRoot
         {
            DisconnectRequest = new DisconnectRequest
            {
               communicationReference = CommunicationReference
            }
         };
      }

      /// <summary>
      /// Called when the disconnect response arrives.
      /// </summary>
      /// <param name="disconnectResponse">The disconnect response.</param>
      public override bool Disconnected(IXmlSerializable disconnectResponse)
      {
         var communication = (FDTEtherCATCommunicationRoot)disconnectResponse;
         // The reference is cleared only on a clean disconnect, so after a failed disconnect later
         // requests still carry the old reference.
         var noError = communication.DisconnectResponse.fdt_CommunicationError == null;
         if (noError)
         {
            CommunicationReference = Guid.Empty;
         }
         return noError;
      }

      /// <summary>
      ///   Gets or sets the user defined bus.
      /// </summary>
      /// <value>The user defined bus.</value>
      public sealed override UserDefinedBus UserDefinedBus
      {
         get { return userDefinedBus; }
         set
         {
            // loadStage2 is computed before the field changes. It is true only when null is
            // replaced by a value that did not come from InitializeParameters, which is the case
            // when persisted parameters are restored. The change flag is raised only when the
            // reference actually differs.
            WaitForParameterAccess();
            var changed = false;
            var loadStage2 = userDefinedBus == null && value != null && !deviceAddedFromGui;
            if (userDefinedBus != value)
            {
               userDefinedBus = value;
               changed = true;
            }

            if (loadStage2)
            {
               CreateIoChannelsAfterLoad();
            }

            ReleaseParameterAccess(changed);
         }
      }


      internal BelneVel.Dtms.EtherCat.Ctk.EcDeviceDtm EcDeviceDtm { get { return _ecDeviceDtm; } }
      /// <summary>
      ///   Creates the connect response.
      /// </summary>
      /// <returns>IXmlSerializable.</returns>
      protected override IXmlSerializable GetDeviceIdentificationInformation(Base.Description.DeviceDescription deviceDescription,
          Guid busProtocolId)
      {
         // Product code and revision are written as invariant decimal strings. The vendor ID is
         // written with ToString() and no culture argument.
         var data = new FDTEtherCATDeviceTypeIdentRoot
         {
            DeviceIdentifications =
               new DeviceIdentifications
               {
                  DeviceIdentification = new[]
                  {
                     new DeviceIdentification
                     {
                        BusProtocol = new Common.Xml.FDTEtherCATDeviceTypeIdentSchema.BusProtocol { ethercatident_busProtocol = busProtocol.EtherCAT },
                        ProductCode = new ProductCode { ethercatident_productCode = deviceDescription.DeviceTypeId.ToString(CultureInfo.InvariantCulture) },
                        RevisionNo = new RevisionNo { ethercatident_revisionNo = deviceDescription.SubDeviceTypeId.ToString(CultureInfo.InvariantCulture) },
                        VendorId = new VendorId { ethercatident_vendorID = deviceDescription.ManufacturerId.ToString() },
                        idDTMSupportLevel = idDTMSupportLevel.Devcom,
                        idDTMSupportLevelSpecified = true
                     }
                  }
               }
         };

         return data;
      }

      #endregion

      #region user interface

      /// <summary>
      /// do not instantiate directly...it is used via ObjectStore (used also via new(ObjectStore.Instanc())
      /// </summary>
      public GenericEtherCatDeviceDtm()
      {
         // The language tag is a static on EcEsiCache, so every instance overwrites it. It is set
         // before CreateDtm, before any ESI is parsed.
         EcEsiCache.LanguageTag = GetLanguageTag();
         _ecDeviceDtm = EcCtk.Instance.CreateDtm(this);
         _esiNotifier = new EsiNotificationHandler(DtmMessageNotifier, EcCtk.Instance.EsiCache.EsiCacheHandler);

         DisplayNameChanged += OnDisplayNameChanged;
         ChildParameterChanged += OnChildParameterChanged;

         // These functions need the RemoteAdvancedExpert level and the Online state. They are not
         // added to Functions here; ReloadUserDefinedBusDescription adds them.
         FoeDownloadFunction =
            new Base.Description.UserFunction(this, true, UserLevels.RemoteAdvancedExpert,
               OperationPhases.Identification | OperationPhases.Dependent | OperationPhases.Configuration, DtmStates.Online, false,
               DownloadFile, "ecat_FoEDownload", "ecat_FoEDownloadHelp");

         FoeUploadFunction =
            new Base.Description.UserFunction(this, true, UserLevels.RemoteAdvancedExpert,
               OperationPhases.Identification | OperationPhases.Dependent | OperationPhases.Configuration, DtmStates.Online, false, UploadFile,
               "ecat_FoEUpload", "ecat_FoEUploadHelp");

         SetFSoESlaveAddressFunction =
            new Base.Description.UserFunction(this, UserLevels.RemoteAdvancedExpert,
               OperationPhases.Identification | OperationPhases.Dependent | OperationPhases.Configuration, DtmStates.Online, false,
               typeof(EtherCatFSoESlaveAddress), "ecat_SetFSoESlaveAddress", "ecat_SetFSoESlaveAddressHelp");

         SetAliasAddressFunction =
            new Base.Description.UserFunction(this, UserLevels.RemoteAdvancedExpert,
               OperationPhases.Identification | OperationPhases.Dependent | OperationPhases.Configuration, DtmStates.Online, false,
               typeof(EtherCatAliasAddress), "ecat_SetAliasAddress", "ecat_SetAliasAddressHelp");


         // The exact type name is checked, so derived DTMs do not handle catalog-scan events.
         if (GetType().Name.Equals("GenericEtherCatDeviceDtm"))
         {
            CatalogScanStarted += OnCatalogScanStarted;
            CatalogScanFinished += OnCatalogScanFinished;
         }

         StateChanged += OnStateChanged;
         ContainerChanged += OnContainerChanged;
      }

      /// <summary>
      /// Handles clone check in split cycle or import.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void OnContainerChanged(object sender, System.EventArgs e)
      {
         // Acts only after the Created state has been seen and while the DTM is Configured. A
         // missing tag is first set to the current one. When the tag differs, the DTM is offered
         // to the clone handler, and if the handler imports it, nothing else happens. Otherwise
         // the DTM is reloaded in the CTK and, if that succeeds, its parameters are refreshed.
         EcCtk.Trace(this, "OnContainerChanged");
         if (_configStateExistingCreated)
         {
            if (CurrentState == DtmStates.Configured)
            {
               if (LastKnownSystemTag == null)
               {
                  LastKnownSystemTag = SystemTag;
               }

               if (!LastKnownSystemTag.Equals(SystemTag))
               {
                  if (EcCtk.Instance.CloneHandler.ImportPossibleClonedSlave(this))
                  {
                     return;
                  }
               }

               if (EcCtk.Instance.LoadDtm(this))
               {
                  InternalUpdateUserDefinedBus();
               }
            }
         }

      }

      protected override bool UserDefinedBusRequired
      {
         get { return true; }
      }

      /// <summary>
      /// Trace the state changes and take evauations of stateChagned, whre all compoents are available
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void OnStateChanged(object sender, System.EventArgs e)
      {
         EcCtk.Trace(this,
            string.Format("OnStateChanged[{0}{1}]", CurrentState,
               CurrentState == DtmStates.Draft
                  ?
                  _ecDeviceDtm.GetCommunicationDtm() != null
                     ?
                     ", CommDtm=(set)"
                     :
                     "CommDtm=(empty)"
                  :
                  ""));

         // Arms OnContainerChanged, which does nothing before this state has been seen.
         if (CurrentState == DtmStates.Created)
         {
            _configStateExistingCreated = true;
         }

         // A deleted device is removed from the CTK model.
         if (CurrentState == DtmStates.DeviceDeleted)
         {
            EcDeviceDtm.RemoveDtm();
         }

         // A duplicate is taken out of memory and registered as a possible clone.
         // OnContainerChanged later offers it to ImportPossibleClonedSlave.
         if (CurrentState == DtmStates.Duplicated)
         {
            EcDeviceDtm.RemoveDtmFromMem();
            EcCtk.Instance.CloneHandler.AddPossibleClone(this);
         }
      }

      /// <summary>
      ///   Default for overwriting protocol requirements on derived devices (e.g. Y-Coupler or devices with E-Bus)
      /// </summary>
      protected virtual IEnumerable<Base.Description.BusProtocol> UnderlayingBusProtocols
      {
         // Empty by default. LoadDeviceDescriptions appends these to the protocols derived from
         // physics, so an override can make devices listable even when their physics give none.
         get { return new Base.Description.BusProtocol[0]; }
      }

      private void OnChildParameterChanged(object sender, Base.EventArgs.DtmEventArgs e)
      {
         // The change is forwarded to the parent only when that parent implements the topology
         // editor's communication DTM interface.
         var parentDtm = ParentDtm as BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces.IEtherCatCommunicationDtm;
         EcCtk.Trace(this, string.Format("OnChildParameterChanged[{0}]", ParentDtm != null ? "ParentDtm=(set)" : "ParentDtm=(empty)"));
         if (parentDtm == null)
         {
            return;
         }

         // The parent's handler runs through Invoke with the child's SystemTag.
         this.Invoke(parentDtm.OnDtmChildParameterChanged, e.SystemTag);

         // these dtms may be parent, so we have to inform the ctk if there parameters have been changed
         var ethercatDtm = e.Dtm as GenericEtherCatDeviceDtm;
         if (ethercatDtm == null)
         {
            return;
         }

         // A child that is itself an EtherCAT device is re-registered with the CTK so that its
         // changed parameters reach the model.
         EcCtk.Instance.AddDtm(ethercatDtm);
      }

      /// <summary>
      ///    Called when [display name changed].
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
      private void OnDisplayNameChanged(object sender, System.EventArgs e)
      {
         // Without parameters there is nowhere to store the name. Otherwise the display name is
         // copied into the identity and a parameter change is signalled.
         if (UserDefinedBus == null)
         {
            return;
         }

         UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.fdt_name = DisplayName;
         ParameterChanged.Notify();
      }

      /// <summary>
      ///   Downloads the file.
      /// </summary>
      /// <returns>bool.</returns>
      private bool DownloadFile()
      {
         // Sends the file under its bare name with password 0. A cancelled dialog also returns
         // true.
         var dialog = new OpenFileDialog()
         {
            Title = GetLocalizedString("ecat_FoEDownload")
         };

         if (dialog.ShowDialog() == DialogResult.OK)
         {
            DownloadFile(Path.GetFileName(dialog.FileName), 0, ReadFile(dialog.FileName));
         }

         return true;
      }

      /// <summary>
      ///   Uploads the file.
      /// </summary>
      /// <returns>bool.</returns>
      private bool UploadFile()
      {
         // Uploads the file with the same bare name and password 0 and saves the content to the
         // chosen path. A cancelled dialog also returns true.
         var dialog = new SaveFileDialog
         {
            Title = GetLocalizedString("ecat_FoEUpload")
         };

         if (dialog.ShowDialog() == DialogResult.OK)
         {
            var content = UploadFile(Path.GetFileName(dialog.FileName), 0);
            WriteFile(dialog.FileName, content);
         }

         return true;
      }

      /// <summary>
      ///   Downloads a file to the machine/controller.
      /// </summary>
      public void DownloadFile(string filename, uint password, byte[] content)
      {
         // This and the other online requests below share one pattern: the DTM must be Online, the
         // request carries CommunicationReference, the response is taken from Transact, and its
         // error field is passed to Throw.
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         if (string.IsNullOrEmpty(filename))
         {
            throw new ArgumentNullException("filename");
         }

         if (content == null)
         {
            throw new ArgumentNullException("content");
         }

         var request = new FDTEtherCATCommunicationRoot
         {
            FileDownloadRequest = new FileDownloadRequest
            {
               communicationReference = CommunicationReference,
               fileName = filename,
               password = password,
               fdt_CommunicationData = new CommunicationData { byteArray = content }
            }
         };

         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).FileDownloadResponse;

         response.fdt_CommunicationError.Throw(this);
      }

      /// <summary>
      ///   Uploads a file from the machine/controller.
      /// </summary>
      public byte[] UploadFile(string filename, uint password)
      {
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         if (string.IsNullOrEmpty(filename))
         {
            throw new ArgumentNullException("filename");
         }

         var request = new FDTEtherCATCommunicationRoot
         {
            FileUploadRequest = new FileUploadRequest
            {
               communicationReference = CommunicationReference,
               fileName = filename,
               password = password
            }
         };

         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).FileUploadResponse;

         response.fdt_CommunicationError.Throw(this);
         // Returns the byte array from the response.
         return response.fdt_CommunicationData.byteArray;
      }

      /// <summary>
      ///   Reads a SDO.
      /// </summary>
      public byte[] SdoUpload(ushort index, byte subIndex)
      {
         // A normal SDO read sends the subindex marked as specified.
         return SdoUpload(index, subIndex, true);
      }

      /// <summary>
      ///   Reads a SDO.<br />
      ///   complete access
      /// </summary>
      public byte[] SdoUploadCompleteAccess(ushort index)
      {
         // Complete access sends subindex 0 marked as unspecified.
         return SdoUpload(index, 0, false);
      }

      private byte[] SdoUpload(ushort index, byte subIndex, bool subIndexSpecified)
      {
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         var request = new FDTEtherCATCommunicationRoot
         {
            SdoUploadRequest =
               new SdoUploadRequest
               {
                  communicationReference = CommunicationReference,
                  odIndex = index,
                  odSubIndex = subIndex,
                  odSubIndexSpecified = subIndexSpecified
               }
         };

         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).SdoUploadResponse;

         response.fdt_CommunicationError.Throw(this);
         return response.fdt_CommunicationData.byteArray;
      }

      /// <summary>
      ///   Writes a SDO.
      /// </summary>
      public void SdoDownload(ushort index, byte subIndex, byte[] data)
      {
         SdoDownload(index, subIndex, true, data);
      }

      /// <summary>
      ///   Writes a SDO.<br />
      ///   complete access
      /// </summary>
      public void SdoDownloadCompleteAccess(ushort index, byte[] data)
      {
         SdoDownload(index, 0, false, data);
      }

      private void SdoDownload(ushort index, byte subIndex, bool subIndexSpecified, byte[] data)
      {
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         if (data == null)
         {
            throw new ArgumentNullException("data");
         }

         var request = new FDTEtherCATCommunicationRoot
         {
            SdoDownloadRequest =
               new SdoDownloadRequest
               {
                  communicationReference = CommunicationReference,
                  fdt_CommunicationData = new CommunicationData { byteArray = data },
                  odIndex = index,
                  odSubIndex = subIndex,
                  odSubIndexSpecified = subIndexSpecified
               }
         };

         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).SdoDownloadResponse;

         response.fdt_CommunicationError.Throw(this);
      }

      /// <summary>
      ///   Gets the actual state of the slave.
      /// </summary>
      public slaveState GetSlaveState()
      {
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         var request = new FDTEtherCATCommunicationRoot { GetSlaveStateRequest = new GetSlaveStateRequest { communicationReference = CommunicationReference } };
         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).GetSlaveStateResponse;

         response.fdt_CommunicationError.Throw(this);
         return response.slaveState;
      }

      /// <summary>
      ///   Sets the state of the slave.
      /// </summary>
      public void SetSlaveState(slaveState state)
      {
         if (CurrentState != DtmStates.Online)
         {
            throw new InvalidOperationException("Device is not online.");
         }

         var request = new FDTEtherCATCommunicationRoot
         {
            SetSlaveStateRequest = new SetSlaveStateRequest { communicationReference = CommunicationReference, slaveState = state }
         };
         var response = ((FDTEtherCATCommunicationRoot)Transact(request)).SetSlaveStateResponse;

         response.fdt_CommunicationError.Throw(this);
      }

      /// <summary>
      ///   Simple read so u have fresh params without parameterreadingevent
      /// </summary>
      public DTMParameterRoot GetParametersSync()
      {
         WaitForParameterAccess(); //// to block any ParamChange_Notify while reading
         var rootSlaveconfig = FdtHelper.GetParameters(this);
         ReleaseParameterAccess(false);
         return rootSlaveconfig;
      }

      /// <summary>
      ///   Static Helper Mehode to be called by potentiall any dtm
      /// </summary>
      public static DTMParameterRoot GetParametersSync(IDtm Dtm)
      {
         // EtherCAT DTMs read under their own parameter lock, and any other DTM is read directly
         // through FdtHelper.
         var ecatdtm = Dtm as GenericEtherCatDeviceDtm;
         if (ecatdtm != null)
         {
            return ecatdtm.GetParametersSync();
         }
         return FdtHelper.GetParameters(Dtm);
      }

      /// <summary>
      ///   Called if the data type of the modules and devices change.
      /// </summary>
      /// <param name="odIndex">The index.</param>
      /// <param name="activate">if set to <c>true</c> [activate].</param>
      public virtual bool OnActivatePdo(uint odIndex, bool activate)
      {
         // Default returns false. Derived DTMs override it to react when a PDO is switched on or
         // off.
         return false;
      }

      /// <summary>
      ///   Reads the alias address.
      /// </summary>
      public ushort ReadAliasAddress()
      {
         // Reads through the parent's diagnosis and takes the first two bytes as a UInt16 in
         // machine byte order. The parent must be an EtherCatCommunicationDtm, or the cast throws.
         return
            BitConverter.ToUInt16(((EtherCatCommunicationDtm)ParentDtm).EcCommDtm.Diagnosis.ReadAliasAddress(this), 0);
      }

      /// <summary>
      ///   Writes the alias address on the physical unit.
      /// </summary>
      /// <param name="aliasAddress">The alias address.</param>
      /// <returns><c>true</c> if the address was written, <c>false</c> otherwise.</returns>
      public bool WriteAliasAddress(ushort aliasAddress)
      {
         // BitConverter.GetBytes uses the same machine byte order as ReadAliasAddress, so a
         // written value reads back unchanged.
         return ((EtherCatCommunicationDtm)ParentDtm).EcCommDtm.Diagnosis.WriteAliasAddress(this, BitConverter.GetBytes(aliasAddress));
      }

      /// <summary>
      /// Compares both DTMs' data using allComparisonFlags. For a Module-type DTM, differences that
      /// are only in the Rx and/or Tx PDO lists still count as the same. Otherwise the
      /// configurations are the same only when no flag is set.
      /// </summary>
      public bool HasSameConfig(IMergeableDtm dtm)
      {
         var ethercatDtm = dtm as GenericEtherCatDeviceDtm;
         if (ethercatDtm == null)
         {
            return false;
         }
         var dtmData = ReadEtherCatData() as EtherCatDeviceData;
         var commData = ethercatDtm.ReadEtherCatData() as EtherCatDeviceData;
         if (dtmData == null || commData == null)
         {
            return false;
         }
         var changeFlags = EtherCatDeviceData.CompareEtherCatData(allComparisonFlags, dtmData, commData);

         var dev = dtm as GenericDeviceDtmBase;
         if (dev != null && dev.DtmProxy.DtmType == Syritia.Fdt.Container.DtmType.Module)
         {
            if (changeFlags == EChangeFlag.RxPdoChanged || changeFlags == EChangeFlag.TxPdoChanged || changeFlags == (EChangeFlag.RxPdoChanged | EChangeFlag.TxPdoChanged))
            {
               //diagnosis objects and ModulePdoParameters become same
               return true;
            }
         }

         return changeFlags == EChangeFlag.Unknown;
      }

      public bool Transfer(IMergeableDtm dtm)
      {
         return EthercatTransfer(dtm);
      }

      public virtual bool EthercatTransfer(IMergeableDtm dtm)
      {

         //// dtm must not be null
         var ethercatDtm = dtm as GenericEtherCatDeviceDtm;
         if (ethercatDtm == null)
         {
            return false;
         }

         var commData = ethercatDtm.ReadEtherCatData() as EtherCatDeviceData;

         if (commData == null)
         {
            return false;
         }

         // Writes every part of the other DTM's data except settings, name and mailbox, and asks
         // for the CTK configuration to be updated.
         var flags = EtherCatDeviceData.BuildEtherCatDataFlags(true) & ~(EChangeFlag.SettingsChanged | EChangeFlag.NameChanged | EChangeFlag.MailboxChanged);
         return EcDeviceDtm.WriteEtherCatData(flags, commData, true);
      }

      /// <summary>
      /// Compatible means the same vendor ID, product code and revision number in the live CTK
      /// data.
      /// </summary>
      public bool IsCompatible(IMergeableDtm dtm)
      {
         var ethercatDTm = dtm as GenericEtherCatDeviceDtm;
         if (ethercatDTm == null)
         {
            return false;
         }

         if (EcDeviceDtm.GetVendorId() != ethercatDTm.EcDeviceDtm.GetVendorId())
         {
            return false;
         }

         if (EcDeviceDtm.GetProductCode() != ethercatDTm.EcDeviceDtm.GetProductCode())
         {
            return false;
         }

         if (EcDeviceDtm.GetRevisionNo() != ethercatDTm.EcDeviceDtm.GetRevisionNo())
         {
            return false;
         }

         return true;
      }

      public IEnumerable<IDifferenceInformation> GetDifferences(IMergeableDtm dtm)
      {
         // PDO differences are shown unless this DTM's proxy is a Module. Only the child groups of
         // the result are returned.
         return GetEthercatDifferences(dtm, DtmProxy == null || DtmProxy.DtmType != Syritia.Fdt.Container.DtmType.Module).Children;
      }

      /// <summary>
      /// Builds a difference tree, adding one group per set change flag. Addressing adds address
      /// and identification-check groups. DC, slots and module parameters add mergeable groups. PDO
      /// changes add a PDO group only while showPdos is still true, and any slot change turns
      /// showPdos off.
      /// </summary>
      public virtual EcDifferenceInformation GetEthercatDifferences(IMergeableDtm dtm, bool showPdos)
      {
         var stateDifference = new EcDifferenceInformation();
         var ethercatDtm = dtm as GenericEtherCatDeviceDtm;
         if (ethercatDtm == null)
         {
            return stateDifference;
         }

         var dtmData = ReadEtherCatData() as EtherCatDeviceData;
         var commData = ethercatDtm.ReadEtherCatData() as EtherCatDeviceData;
         if (dtmData == null || commData == null)
         {
            return stateDifference;
         }

         var changeFlags = EtherCatDeviceData.CompareEtherCatData(allComparisonFlags, dtmData, commData);

         if (EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.AddressingChanged))
         {
            EcDifferenceInformation identificationInfo = stateDifference.CreateGroup("ecat_ui_General", true);
            EcDifferenceInformation addressInfo = identificationInfo.CreateGroup("ecat_ui_Addresses", true);
            addressInfo.Add("ecat_ui_EtherCatAddress", true, EcDeviceDtm.GetAddress(), ethercatDtm.EcDeviceDtm.GetAddress());
            addressInfo.Add("ecat_ui_AliasAddress", true, EcDeviceDtm.GetHcIdentificationValue().GetValueOrDefault(), ethercatDtm.EcDeviceDtm.GetHcIdentificationValue().GetValueOrDefault());

            EcDifferenceInformation settingsInfo = identificationInfo.CreateGroup("ecat_ui_Identification", true);
            settingsInfo.Add("ecat_ui_CheckVendor", true, dtmData.GeneralSettings.CheckVendorId, commData.GeneralSettings.CheckVendorId);
            settingsInfo.Add("ecat_ui_CheckProductCode", true, dtmData.GeneralSettings.CheckProductCode, commData.GeneralSettings.CheckProductCode);
            settingsInfo.Add("ecat_ui_CheckRevision", true, EcDeviceDtm.ConvertFromCheckType(dtmData.GeneralSettings.CheckRevisionNumber), EcDeviceDtm.ConvertFromCheckType(commData.GeneralSettings.CheckRevisionNumber));
         }

         if (EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.DcChanged))
         {
            stateDifference.AddMergeable(dtmData.DcSettings, commData.DcSettings);
         }

         if (EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.SlotModulePairsChanged))
         {
            var restoreData = EcDeviceDtm.GetSlots().ToArray();
            var externalData = ethercatDtm.EcDeviceDtm.GetSlots().ToArray();
            stateDifference.AddMergeableGroup("ecat_ui_Module", true, restoreData, externalData);
            // Once slot modules differ, the PDO differences are not listed separately.
            showPdos = false;
         }

         if (EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.ModulesChanged))
         {
            stateDifference.AddMergeableGroup("ModuleParameters", false, dtmData.ModuleParameters, commData.ModuleParameters);
         }

         if (showPdos)
         {
            if (EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.TxPdoChanged) ||
                EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.RxPdoChanged) ||
                EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.RxPdoEntryChanged) ||
                EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.TxPdoEntryChanged) ||
                EtherCatDeviceData.IsChangeFlagSet(changeFlags, EChangeFlag.SyncMsesasagesChanged))
            {
               var restoreData = EcDeviceDtm.GetPdos().ToList();
               var externalData = ethercatDtm.EcDeviceDtm.GetPdos().ToList();

               stateDifference.AddMergeableGroup("ecat_ui_Pdo", true, restoreData, externalData);
            }
         }
         // Group names are stored as resource keys and localized here in one pass.
         stateDifference.LocalizeStrings(this);
         return stateDifference;
      }

#region IEthercatdevicedtm

      public override string DisplayStationName
      {
         get
         {
            return DisplayName;
         }
      }

      public override ITopologyNameOfStation NameOfStation
      {
         get
         {
            // A new EtherCatNameOfStation is created on each read from the current DisplayName.
            return new EtherCatNameOfStation(DisplayName);
         }
      }

      /// <summary>
      /// True only when the slave in the CTK model has the same vendor, product and revision as
      /// this DTM.
      /// </summary>
      public bool CheckSlaveOfDtm()
      {

         var slave = EcDeviceDtm.GetSlave();
         var ecDtm = this.EcDeviceDtm;
         if (slave.VendorId != ecDtm.GetVendorId()) return false;
         if (slave.ProductCode != ecDtm.GetProductCode()) return false;
         if (slave.RevisionNo != ecDtm.GetRevisionNo()) return false;
         return true;
      }

      /// <summary>
      /// Creates a new slave from this DTM's identity and swaps it in for the old one. It fails
      /// with a message when the new slave cannot be created, its ESI info is invalid, or the
      /// replacement returns null.
      /// </summary>
      public bool RepairSlaveOfDtm(out string errMsg)
      {
         errMsg = "unknown";
         var comm = EcDeviceDtm.GetCommunicationDtm();
         var dev = comm.Device;
         var oldSlave = this.EcDeviceDtm.GetSlave();
         var newslave = comm.CreateSlaveByDtm(this.EcDeviceDtm);
         if (newslave == null || !newslave.EniSlave.IsEsiInfoValid)
         {
            errMsg = "unable to create";
            return false;
         }
         var replaced = dev.ReplaceSlave(oldSlave, newslave, oldSlave.UniqueId, false);
         if (replaced == null)
         {
            errMsg = "unable to replace";
            return false;
         }
         // We must restore name and address as they cannot be stored and differ from the restore
         // name is additionally stored within the dtm, the address is maitained or not
         replaced.Name = oldSlave.Name;
         // The old slave's name and address are copied onto the replacement before it is attached
         // to this DTM.
         replaced.Address = oldSlave.Address;
         this.EcDeviceDtm.SetSlave(replaced);
         return true;
      }

#endregion
#endregion
   }
}
