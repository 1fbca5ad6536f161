/*
 * Holds the parsed contents of a device description as plain mutable properties with no logic of
 * its own. Device-wide settings sit on the outer class, and nested types describe modules, slots,
 * data areas, user parameter data sets, parameter texts and unit diagnostics. A loader fills the
 * object after construction and consumers read it; the only link between them is the shared
 * property values. The constructor creates every top-level list and dictionary, while UnitDiag,
 * Slots, the strings and the byte arrays start as null. Several values come with a matching bool
 * ending in Specified, which is the only way to tell an absent entry from one whose value is zero
 * or false.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {

  #region --- Custom types -----------------------------------------------------

  public class GsdModel {

    /// <summary>
    /// Creates only the collections, so items can be added without null checks; nested objects such
    /// as UnitDiag and Slots must be assigned before their members are used.
    /// </summary>
    public GsdModel() {
      ParameterTexts = new List<ParameterText>();
      ExternalUserParameterData = new List<ExternalUserParameterDataSet>();
      ExternalUserParameterReferences = new List<Indexed<ushort>>();
      ExternalUserParameterConstants = new List<Indexed<byte[]>>();
      ChannelDiags = new List<Indexed<string>>();
      ChannelDiagHelps = new List<Indexed<string>>();
      UnitDiagAreas = new List<UnitDiagArea>();
      Modules = new List<Module>();
      TcValidTerms = new List<Indexed<uint>>();
      UnitDiagBits = new Dictionary<ulong, string>();
      UnitDiagInvBits = new Dictionary<ulong, string>();
    }

    /// <summary>
    /// Pairs a value with the number it is listed under. Lists of these are not keyed, so nothing
    /// stops two entries from sharing an Index, and finding an entry by number means scanning the
    /// list.
    /// </summary>
    public class Indexed<T> {
      public ulong Index { get; set; }
      public T Value { get; set; }
    }

    /// <summary>
    /// Groups texts under one ushort Index, with each entry in Texts giving the text for one value
    /// under that index.
    /// </summary>
    public class ParameterText {
      public ushort Index { get; set; }
      public List<Indexed<string>> Texts { get; set; }

      public ParameterText() {
        Texts = new List<Indexed<string>>();
      }
    }

    /// <summary>
    /// Holds a From and To pair, and nothing here orders the two, so From may be above To. The
    /// constraints let callers compare and convert bounds of any built-in integer type.
    /// </summary>
    public class ValueRange<T> where T : System.IConvertible, System.IComparable<T>, System.IComparable {
      public T From { get; set; }
      public T To { get; set; }
    }

    /// <summary>
    /// Describes a setting as a default plus the ranges it may take. Values starts empty rather
    /// than null, so it can be enumerated even when no range was set, and DefaultValue is the
    /// default of T (0 for the integer types) until assigned.
    /// </summary>
    public class Value<T> where T : System.IConvertible, System.IComparable<T>, System.IComparable {
      public T DefaultValue { get; set; }
      public List<ValueRange<T>> Values { get; set; }
      public Value() {
        Values = new List<ValueRange<T>>();
      }
    }

    /// <summary>
    /// Bit-range variant whose default and ranges are bytes; FromBit and ToBit give the bit
    /// positions it covers.
    /// </summary>
    public class BitArea : Value<byte> {
      public byte FromBit { get; set; }
      public byte ToBit { get; set; }
    }

    /// <summary>
    /// Single-bit variant; Index is the bit position and the inherited Values hold its allowed
    /// settings as bytes.
    /// </summary>
    public class Bit : Value<byte> {
      public byte Index { get; set; }
    }

    /// <summary>
    /// The six integer variants from here on add nothing to Value&lt;T&gt;; they only fix T to a
    /// width and signedness.
    /// </summary>
    public class Signed8 : Value<sbyte> {
    }

    public class Unsigned8 : Value<byte> {
    }

    public class Signed16 : Value<short> {
    }

    public class Unsigned16 : Value<ushort> {
    }

    public class Signed32 : Value<int> {
    }

    public class Unsigned32 : Value<uint> {
    }

    /// <summary>
    /// Describes one user parameter entry, with one typed property per data kind. All of them start
    /// null, and the class does not check that only one is set, so a reader has to test each.
    /// PrimaryTextReference is read together with PrimaryTextReferenceSpecified, because 0 is also
    /// a valid ushort.
    /// </summary>
    public class ExternalUserParameterDataSet {
      public ushort Index { get; set; }
      public string Name { get; set; }
      public ushort PrimaryTextReference { get; set; }
      public bool PrimaryTextReferenceSpecified { get; set; }
      public BitArea BitArea { get; set; }
      public Bit Bit { get; set; }
      public Signed8 Signed8 { get; set; }
      public Unsigned8 Unsigned8 { get; set; }
      public Signed16 Signed16 { get; set; }
      public Unsigned16 Unsigned16 { get; set; }
      public Signed32 Signed32 { get; set; }
      public Unsigned32 Unsigned32 { get; set; }
    }

    /// <summary>
    /// Texts for a range of unit diagnostic values from From to To, with each text under its own
    /// Index in Values.
    /// </summary>
    public class UnitDiagArea {
      public ushort From { get; set; }
      public ushort To { get; set; }
      public List<Indexed<string>> Values { get; set; }

      public UnitDiagArea() {
        Values = new List<Indexed<string>>();
      }
    }

    /// <summary>
    /// Allows several value ranges and keeps help texts beside the texts, all three as lists
    /// created by the constructor.
    /// </summary>
    public class XUnitDiagArea {
      public List<ValueRange<ushort>> Values { get; set; }
      public List<Indexed<string>> Texts { get; set; }
      public List<Indexed<string>> HelpTexts { get; set; }

      public XUnitDiagArea() {
        Values = new List<ValueRange<ushort>>();
        Texts = new List<Indexed<string>>();
        HelpTexts = new List<Indexed<string>>();
      }
    }

    /// <summary>
    /// Bit and inverted-bit texts are kept as lists, so repeated values are possible here, unlike
    /// in the outer UnitDiagBits and UnitDiagInvBits dictionaries.
    /// </summary>
    public class XUnitDiagBit {
      public ulong Value { get; set; }
      public string Text { get; set; }
    }

    public class XUnitDiagNotBit {
      public ulong Value { get; set; }
      public string Text { get; set; }
    }

    /// <summary>
    /// Has no constructor, so its three lists are null until assigned, and code that fills it must
    /// create them first.
    /// </summary>
    public class UnitDiagType {
      public byte Index { get; set; }
      public List<XUnitDiagArea> UnitDiagAreas { get; set; }
      public List<XUnitDiagBit> UnitDiagBits { get; set; }
      public List<XUnitDiagNotBit> UnitDiagNotBits { get; set; }
    }

    /// <summary>
    /// Describes one module entry. The constructor creates its seven lists, while Name,
    /// ModuleParameters, DataArea and InfoText start null.
    /// </summary>
    public class Module {
      public Module() {
        ExternalUserParameterDataReferences = new List<Indexed<ushort>>();
        FExternalUserParameterDataConstants = new List<Indexed<byte[]>>();
        FExternalUserParameterDataReferences = new List<Indexed<ushort>>();
        ExternalUserParameterDataConstant = new List<Indexed<byte[]>>();
        SubsysModuleDirIndex = new List<Indexed<ushort>>();
        ChannelDiags = new List<Indexed<string>>();
        ChannelDiagHelps = new List<Indexed<string>>();
      }

      public string Name { get; set; }
      public byte[] ModuleParameters { get; set; }
      public ushort ModuleId { get; set; }
      /// <summary>
      /// The id, CRC and length values below each come with a Specified flag, because 0 is a valid
      /// value and cannot mark absence.
      /// </summary>
      public bool ModuleIdSpecified { get; set; }
      public bool FIoStructureDescCRCSpecified { get; set; }
      public uint FIoStructureDescCRC { get; set; }
      public bool FExternalModuleParameterDataLengthSpecified { get; set; }
      public List<Indexed<byte[]>> FExternalUserParameterDataConstants { get; set; }
      public List<Indexed<ushort>> FExternalUserParameterDataReferences { get; set; }
      public bool FParamDescCRCSpecified { get; set; }
      public uint FParamDescCRC { get; set; }
      public ushort ParameterDataLength { get; set; }
      public bool ParameterDataLengthSpecified { get; set; }
      public List<Indexed<byte[]>> ExternalUserParameterDataConstant { get; set; }
      public List<Indexed<ushort>> ExternalUserParameterDataReferences { get; set; }
      public List<Indexed<ushort>> SubsysModuleDirIndex { get; set; }
      public DataArea DataArea { get; set; }
      public bool Preset { get; set; }
      public string InfoText { get; set; }
      public List<Indexed<string>> ChannelDiags { get; set; }
      public List<Indexed<string>> ChannelDiagHelps { get; set; }

      /// <summary>
      /// Unlike the other members, this is a public field rather than a property and starts at an
      /// explicit 0. Whether it was present is recorded in
      /// FExternalModuleParameterDataLengthSpecified.
      /// </summary>
      public ushort FExternalModuleParameterDataLength = 0;
    }

    /// <summary>
    /// Describes one slot. ModuleIndex is created empty, so its DefaultValue of 0 and its empty
    /// Values list can be read before anything is set.
    /// </summary>
    public class Slot {
      public Slot() {
        ModuleIndex = new Value<ushort>();
      }

      public ulong SlotNumber { get; set; }
      public string Name { get; set; }
      public Value<ushort> ModuleIndex { get; set; }
    }

    public class SlotDefinition {
      public List<Slot> Slots { get; set; }

      public SlotDefinition() {
        Slots = new List<Slot>();
      }
    }

    /// <summary>
    /// Describes one data area; DataTypes starts empty and holds one byte per data type entry.
    /// </summary>
    public class DataArea {
      public string AreaName { get; set; }
      public ushort RelatedConfigIdentifier { get; set; }
      public byte IoDirection { get; set; }
      public ushort Length { get; set; }
      public bool Consistency { get; set; }
      public bool PublisherAllowed { get; set; }
      public bool DpMasterAllowed { get; set; }
      public List<byte> DataTypes { get; set; }


      public DataArea() {
        DataTypes = new List<byte>();
      }
    }

    #endregion [Ends:] Custom types ------------------------------------------

    /// <summary>
    /// Read together with DiagBufferableSpecified, because 0 alone cannot show whether the entry
    /// was present.
    /// </summary>
    public ushort DiagBufferable { get; set; }

    public bool DiagBufferableSpecified { get; set; }

    public ushort OnlyNormalModules { get; set; }

    public bool TcKBusSupported { get; set; }

    public bool TcPlcSupported { get; set; }

    public bool TcFirmwareFlashable { get; set; }

    public string TcComment { get; set; }

    public bool TcComplexTerminals { get; set; }

    public bool TcFc310xSlaveIntern { get; set; }

    public bool TcDriveSupported { get; set; }

    public byte TcDriveChannels { get; set; }

    public bool TcIntelFormat { get; set; }

    public bool TcPkwInterface { get; set; }

    public string TcBitmapFile { get; set; }

    public string TcVendorBitmapFile { get; set; }

    public bool TcStatusMessage { get; set; }

    public bool TcAmsBlockCon { get; set; }

    public bool TcAmsSupported { get; set; }

    public bool TcAmsFragmentSupported { get; set; }

    public ushort TcVendorTreeImage { get; set; }

    public bool TcFbbSupported { get; set; }

    public bool TcLinkSupported { get; set; }

    public List<ParameterText> ParameterTexts { get; set; }

    public List<ExternalUserParameterDataSet> ExternalUserParameterData { get; set; }

    public byte GsdRevision { get; set; }

    public string VendorName { get; set; }

    public string ModelName { get; set; }

    public string Revision { get; set; }

    public ushort IdentNumber { get; set; }

    public byte ProtocolIdent { get; set; }

    public byte StationType { get; set; }

    public bool FmsSupported { get; set; }

    public string HardwareRelease { get; set; }

    public string SoftwareRelease { get; set; }

    /// <summary>
    /// Each SupportsX flag matches the MaxTsdrX value for the same rate below. The two are
    /// independent properties, so a MaxTsdr value can be set for a rate whose flag is false.
    /// </summary>
    public bool Supports9_6 { get; set; }

    public bool Supports19_2 { get; set; }

    public bool Supports31_25 { get; set; }

    public bool Supports45_45 { get; set; }

    public bool Supports93_75 { get; set; }

    public bool Supports187_5 { get; set; }

    public bool Supports500 { get; set; }

    public bool Supports1_5M { get; set; }

    public bool Supports3M { get; set; }

    public bool Supports6M { get; set; }

    public bool Supports12M { get; set; }

    public ushort MaxTsdr9_6 { get; set; }

    public ushort MaxTsdr19_2 { get; set; }

    public ushort MaxTsdr31_25 { get; set; }

    public ushort MaxTsdr45_45 { get; set; }

    public ushort MaxTsdr93_75 { get; set; }

    public ushort MaxTsdr187_5 { get; set; }

    public ushort MaxTsdr500 { get; set; }

    public ushort MaxTsdr1_5M { get; set; }

    public ushort MaxTsdr3M { get; set; }

    public ushort MaxTsdr6M { get; set; }

    public ushort MaxTsdr12M { get; set; }

    public string ImplementationType { get; set; }

    public string BitmapDevice { get; set; }

    public string BitmapSF { get; set; }

    public string OrderNumber { get; set; }

    public bool FreezeModeSupported { get; set; }

    public bool SyncModeSupported { get; set; }

    public bool AutoBaudSupported { get; set; }

    public bool FailSafe { get; set; }

    public ushort MinSlaveIntervall { get; set; }

    public ushort MaxDiagDataLength { get; set; }

    public ushort ModuleOffset { get; set; }

    public string SlaveFamily { get; set; }

    public string FamilyName { get; set; }

    public bool ModularStation { get; set; }

    public ushort MaxModule { get; set; }

    public ushort MaxInputLength { get; set; }

    public ushort MaxOutputLength { get; set; }

    public ushort MaxDataLength { get; set; }

    public bool Redundancy { get; set; }

    public ushort RepeaterControlSignature { get; set; }

    public ushort Provides24VPins { get; set; }

    public bool SetSlaveAddressSupported { get; set; }

    public ushort DiagUpdateDelay { get; set; }

    public bool FailSafeRequired { get; set; }

    public bool Dpv1DataTypes { get; set; }

    public bool Dpv1Slave { get; set; }

    public bool C1ReadWriteSupported { get; set; }

    public ushort C1MaxDataLength { get; set; }

    public ushort C1ResponseTimeout { get; set; }

    public bool C1ReadWriteRequired { get; set; }

    public bool C2ReadWriteSupported { get; set; }

    public ushort C2MaxDataLength { get; set; }

    public ushort C2ResponseTimeout { get; set; }

    public bool C2ReadWriteRequired { get; set; }

    public ushort C2MaxCountChannels { get; set; }

    public ushort MaxInitiatePduLength { get; set; }

    public bool DiagnosticAlarmSupported { get; set; }

    public bool ProcessAlarmSupported { get; set; }

    public bool PullPlugAlarmSupported { get; set; }

    public bool StatusAlarmSupported { get; set; }

    public bool UpdateAlarmSupported { get; set; }

    public bool ManufacturerSpecificAlarmSupported { get; set; }

    public bool ExtraAlarmSapSupported { get; set; }

    public ushort AlarmSequenceModeCount { get; set; }

    public bool AlarmTypeModeSupported { get; set; }

    public bool DiagnosticAlarmRequired { get; set; }

    public bool ProcessAlarmRequired { get; set; }

    public bool PullPlugAlarmRequired { get; set; }

    public bool StatusAlarmRequired { get; set; }

    public bool UpdateAlarmRequired { get; set; }

    public bool ManufacturerSpecificAlarmRequired { get; set; }

    public bool WatchDogTime1MillisecondSupported { get; set; }

    public bool CheckConfigMode { get; set; }

    public bool PublisherSupported { get; set; }

    public ushort MaxUserParameterDataLength { get; set; }

    /// <summary>
    /// UserParamDataLength and UserParamData are set separately, and nothing here keeps the length
    /// equal to the array size; UserParamData is null until assigned.
    /// </summary>
    public byte UserParamDataLength { get; set; }

    public bool UserParamDataLengthSpecified { get; set; }

    public byte[] UserParamData { get; set; }

    public ushort C1ReactionTimeout { get; set; }

    public bool IsochronModeSupported { get; set; }

    public bool IsochronModeRequired { get; set; }

    public ushort TBaseDP { get; set; }

    public ushort TDPMin { get; set; }

    public ushort TDPMax { get; set; }

    public ushort TPllWMax { get; set; }

    public ushort TBaseIo { get; set; }

    public ushort TIMin { get; set; }

    public ushort TOMin { get; set; }

    public string BitmapDiag { get; set; }

    public bool SubscriberSupported { get; set; }

    public bool ParameterBlockStructureSupported { get; set; }

    public bool ExtendedParameterSAPSupported { get; set; }

    public string InfoText { get; set; }

    public bool IdentMaintenanceSupported { get; set; }

    public ushort Ds248Fct { get; set; }

    public bool PrmCmdSupported { get; set; }

    public ushort SlaveMaxSwitchOverTime { get; set; }

    /// <summary>
    /// Not created by the constructor, so it stays null until a loader assigns it; the same holds
    /// for Slots.
    /// </summary>
    public UnitDiagType UnitDiag { get; set; }

    public ushort SlaveRedundancySupported { get; set; }

    public SlotDefinition Slots { get; set; }

    public ushort FixPresetModules { get; set; }

    public string Periphery { get; set; }

    public ushort OffsetFirstMPDBlock { get; set; }

    public bool OffsetFirstMPDBlockSpecified { get; set; }

    public ushort ETERDelay { get; set; }

    public bool ETERDelaySpecified { get; set; }

    public ushort MaxResponseDelay { get; set; }

    public bool MaxResponseDelaySpecified { get; set; }

    public bool IsMaster { get; set; }

    public List<Indexed<byte[]>> ExternalUserParameterConstants { get; set; }

    public List<Indexed<ushort>> ExternalUserParameterReferences { get; set; }

    public List<Indexed<string>> ChannelDiags { get; set; }

    public List<Indexed<string>> ChannelDiagHelps { get; set; }

    /// <summary>
    /// A flat list of unit diagnostic areas, kept apart from the areas held under UnitDiag.
    /// </summary>
    public List<UnitDiagArea> UnitDiagAreas { get; set; }

    public List<Module> Modules { get; set; }

    public List<Indexed<uint>> TcValidTerms { get; set; }

    /// <summary>
    /// Keyed by bit value, so each value has at most one text. Assigning through the indexer
    /// replaces an earlier text, while Add with a repeated key throws ArgumentException;
    /// UnitDiagInvBits below behaves the same.
    /// </summary>
    public Dictionary<ulong, string> UnitDiagBits { get; set; }

    public Dictionary<ulong, string> UnitDiagInvBits { get; set; }

    public ushort S7HeaderCnf { get; set; }

    /// <summary>
    /// Read together with IsActiveSpecified, because false alone cannot show whether the entry was
    /// present.
    /// </summary>
    public bool IsActive { get; set; }

    public bool IsActiveSpecified { get; set; }

    public ushort ModuleReference { get; set; }

  }
}
