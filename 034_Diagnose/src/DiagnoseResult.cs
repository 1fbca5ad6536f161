/*
 * Holds one device's diagnostic state as a protocol buffer message and converts it to and from the
 * binary wire format. Each result can carry child results in Devices, so a whole device tree is
 * written and read by recursing through the same WriteTo, CalculateSize and MergeFrom methods.
 * Scalar fields equal to their defaults (a zero-length name, enum value 0, integer 0) are left off
 * the wire. Tags the reader does not recognize are kept in _unknownFields and written back out.
 * CalculateSize must count exactly the bytes WriteTo emits, because nested messages are prefixed
 * with that size.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace Diagnose {
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
public sealed class DiagnoseResult : pb::IMessage<DiagnoseResult> {
    /// <summary>
    /// Each parse starts from a fresh empty instance made by _parser's factory and fills it through
    /// MergeFrom(CodedInputStream).
    /// </summary>
    public static pb::MessageParser<DiagnoseResult> Parser {
        get { return _parser; }
    }

    public static pbr::MessageDescriptor Descriptor {
        // Picks this message's descriptor by its position in the schema file's message list, so
        // the index has to track the order of messages there.
        get { return global::Diagnose.DiagnoseReflection.Descriptor.MessageTypes[5]; }
    }

    public DiagnoseResult() {
    }

    /// <summary>
    /// The three repeated fields and DeviceDetail are cloned, and the library clones each message
    /// element of a repeated field, so editing the copy's children does not touch the source;
    /// strings and enums are immutable and are simply shared.
    /// </summary>
    public DiagnoseResult(DiagnoseResult other) : this() {
        deviceName_ = other.deviceName_;
        devConfigStatus_ = other.devConfigStatus_;
        deviceErrorStatus_ = other.deviceErrorStatus_;
        devices_ = other.devices_.Clone();
        // A missing detail stays null rather than becoming an empty message, which keeps the copy
        // equal to the source and keeps field 5 off the wire.
        DeviceDetail = other.deviceDetail_ != null ? other.DeviceDetail.Clone() : null;
        errors_ = other.errors_.Clone();
        iD_ = other.iD_;
        connections_ = other.connections_.Clone();
        slaveId_ = other.slaveId_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DiagnoseResult Clone() {
        return new DiagnoseResult(this);
    }

    public string DeviceName {
        get { return deviceName_; }
        // Null is rejected with an exception, so DeviceName is never null and the Length checks
        // elsewhere cannot fail on it.
        set { deviceName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public DiagnoseResult.Types.DeviceConfiguredStatus DevConfigStatus {
        get { return devConfigStatus_; }
        set { devConfigStatus_ = value; }
    }

    public DiagnoseResult.Types.DeviceErrorStatus DeviceErrorStatus {
        get { return deviceErrorStatus_; }
        set { deviceErrorStatus_ = value; }
    }

    /// <summary>
    /// Child results of this same type; there is no setter, so callers add to or clear the existing
    /// list.
    /// </summary>
    public pbc::RepeatedField<DiagnoseResult> Devices {
        get { return devices_; }
    }

    public DeviceDetail DeviceDetail {
        get { return deviceDetail_; }
        set { deviceDetail_ = value; }
    }

    public pbc::RepeatedField<ErrorMesage> Errors {
        get { return errors_; }
    }

    public int ID {
        get { return iD_; }
        set { iD_ = value; }
    }

    public pbc::RepeatedField<int> Connections {
        get { return connections_; }
    }

    public int SlaveId {
        get { return slaveId_; }
        set { slaveId_ = value; }
    }

    public override bool Equals(object other) {
        return Equals(other as DiagnoseResult);
    }

    /// <summary>
    /// Repeated fields compare element by element in order, so the same children in a different
    /// order make the messages unequal.
    /// </summary>
    public bool Equals(DiagnoseResult other) {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        if (DeviceName != other.DeviceName) return false;
        if (DevConfigStatus != other.DevConfigStatus) return false;
        if (DeviceErrorStatus != other.DeviceErrorStatus) return false;
        if (!devices_.Equals(other.devices_)) return false;
        if (!object.Equals(DeviceDetail, other.DeviceDetail)) return false;
        if (!errors_.Equals(other.errors_)) return false;
        if (ID != other.ID) return false;
        if (!connections_.Equals(other.connections_)) return false;
        if (SlaveId != other.SlaveId) return false;
        // Unknown fields take part too, so two messages that differ only in fields this type does
        // not define are still unequal.
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
        // XOR of each field's hash, skipping defaults just as WriteTo does; for a message with
        // only ID = 7 set, the scalar part is 1 ^ 7 = 6, since Int32 hashes to itself, before the
        // three list hashes are folded in.
        var hash = 1;
        if (DeviceName.Length != 0) hash ^= DeviceName.GetHashCode();
        if (DevConfigStatus != 0) hash ^= DevConfigStatus.GetHashCode();
        if (DeviceErrorStatus != 0) hash ^= DeviceErrorStatus.GetHashCode();
        hash ^= devices_.GetHashCode();
        if (deviceDetail_ != null) hash ^= DeviceDetail.GetHashCode();
        hash ^= errors_.GetHashCode();
        if (ID != 0) hash ^= ID.GetHashCode();
        hash ^= connections_.GetHashCode();
        if (SlaveId != 0) hash ^= SlaveId.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Fields go out in field-number order, each behind a one-byte tag equal to field number times
    /// 8 plus the wire type: 10 is field 1 length-delimited, 16 is field 2 as a varint, 42 is field
    /// 5 length-delimited.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
        if (DeviceName.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(DeviceName);
        }
        if (DevConfigStatus != 0) {
            output.WriteRawTag(16);
            output.WriteEnum((int) DevConfigStatus);
        }
        if (DeviceErrorStatus != 0) {
            output.WriteRawTag(24);
            output.WriteEnum((int) DeviceErrorStatus);
        }
        // Each child is written by the codec with tag 34 (field 4, length-delimited), and an empty
        // list writes nothing.
        devices_.WriteTo(output, _repeated_devices_codec);
        if (deviceDetail_ != null) {
            output.WriteRawTag(42);
            // WriteMessage prefixes the nested detail with its length, which it takes from that
            // message's CalculateSize.
            output.WriteMessage(DeviceDetail);
        }
        errors_.WriteTo(output, _repeated_errors_codec);
        if (ID != 0) {
            output.WriteRawTag(56);
            output.WriteInt32(ID);
        }
        // The codec's tag 66 is field 8 with the length-delimited wire type, so the integers go
        // out as one packed block rather than one tag per value.
        connections_.WriteTo(output, _repeated_connections_codec);
        if (SlaveId != 0) {
            output.WriteRawTag(72);
            output.WriteInt32(SlaveId);
        }
        // Unknown fields read earlier are written last, so a read and write round trip keeps
        // fields this type does not define.
        if (_unknownFields != null) _unknownFields.WriteTo(output);
    }

    public int CalculateSize() {
        var size = 0;
        // Every tag here is below 128 and takes one byte, hence the 1 +; for example ID = 300
        // needs a two-byte varint, giving 3 bytes, while a negative ID is encoded as ten varint
        // bytes, giving 11.
        if (DeviceName.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(DeviceName);
        if (DevConfigStatus != 0) size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DevConfigStatus);
        if (DeviceErrorStatus != 0) size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DeviceErrorStatus);
        size += devices_.CalculateSize(_repeated_devices_codec);
        if (deviceDetail_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceDetail);
        size += errors_.CalculateSize(_repeated_errors_codec);
        if (ID != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(ID);
        size += connections_.CalculateSize(_repeated_connections_codec);
        if (SlaveId != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(SlaveId);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Scalars are overwritten only when the other message holds a non-default value, so merging
    /// never resets a field to zero or a zero-length name; lists are appended, not replaced.
    /// </summary>
    public void MergeFrom(DiagnoseResult other) {
        if (ReferenceEquals(other, null)) return;
        if (other.DeviceName.Length != 0) DeviceName = other.DeviceName;
        if (other.DevConfigStatus != 0) DevConfigStatus = other.DevConfigStatus;
        if (other.DeviceErrorStatus != 0) DeviceErrorStatus = other.DeviceErrorStatus;
        devices_.Add(other.devices_);
        // An existing detail is merged into field by field rather than swapped for the other's
        // instance, so the two messages do not end up sharing one detail object.
        if (other.deviceDetail_ != null) {
            if (deviceDetail_ == null) DeviceDetail = new DeviceDetail();
            DeviceDetail.MergeFrom(other.DeviceDetail);
        }
        errors_.Add(other.errors_);
        if (other.ID != 0) ID = other.ID;
        connections_.Add(other.connections_);
        if (other.SlaveId != 0) SlaveId = other.SlaveId;
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop; tags are matched whole,
        // so a known field number arriving with a different wire type falls to default and is kept
        // as unknown.
        while ((tag = input.ReadTag()) != 0)
            switch (tag) {
                default:
                    // Skipping an unrecognized field still has to consume its bytes, which
                    // MergeFieldFrom does while storing them.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                    break;
                case 10: {
                    DeviceName = input.ReadString();
                    break;
                }
                case 16: {
                    // The raw number is cast without a range check, so a value outside the enum,
                    // such as 9, is kept as that number and written back unchanged.
                    devConfigStatus_ = (global::Diagnose.DiagnoseResult.Types.DeviceConfiguredStatus) input.ReadEnum();
                    break;
                }
                case 24: {
                    deviceErrorStatus_ =
                        (global::Diagnose.DiagnoseResult.Types.DeviceErrorStatus) input.ReadEnum();
                    break;
                }
                case 34: {
                    devices_.AddEntriesFrom(input, _repeated_devices_codec);
                    break;
                }
                case 42: {
                    // A repeated occurrence of field 5 merges into the detail already read instead
                    // of replacing it.
                    if (deviceDetail_ == null) deviceDetail_ = new DeviceDetail();
                    input.ReadMessage(deviceDetail_);
                    break;
                }
                case 50: {
                    errors_.AddEntriesFrom(input, _repeated_errors_codec);
                    break;
                }
                case 56: {
                    ID = input.ReadInt32();
                    break;
                }
                // Both encodings of field 8 are accepted: 64 carries a single unpacked varint and
                // 66 a packed, length-prefixed run, and AddEntriesFrom reads either form.
                case 66:
                case 64: {
                    connections_.AddEntriesFrom(input, _repeated_connections_codec);
                    break;
                }
                case 72: {
                    SlaveId = input.ReadInt32();
                    break;
                }
            }
    }

    /// <summary>
    /// Declared before _repeated_devices_codec because that codec reads Parser during static
    /// initialization, which runs in textual order; placed below it, the codec would receive a null
    /// parser.
    /// </summary>
    private static readonly pb::MessageParser<DiagnoseResult> _parser =
        new pb::MessageParser<DiagnoseResult>(() => new DiagnoseResult());

    private pb::UnknownFieldSet _unknownFields;
    public const int DeviceNameFieldNumber = 1;
    private DiagnoseResult.Types.DeviceConfiguredStatus devConfigStatus_;
    public const int DevConfigStatusFieldNumber = 2;
    private DiagnoseResult.Types.DeviceErrorStatus deviceErrorStatus_;
    public const int DeviceErrorStatusFieldNumber = 3;
    private static readonly pb::FieldCodec<DiagnoseResult> _repeated_devices_codec
        = pb::FieldCodec.ForMessage(34, global::Diagnose.DiagnoseResult.Parser);
    public const int DevicesFieldNumber = 4;
    private DeviceDetail deviceDetail_;
    public const int DeviceDetailFieldNumber = 5;
    private static readonly pb::FieldCodec<ErrorMesage> _repeated_errors_codec
        = pb::FieldCodec.ForMessage(50, global::Diagnose.ErrorMesage.Parser);
    public const int ErrorsFieldNumber = 6;
    private int iD_;
    public const int IDFieldNumber = 7;
    private static readonly pb::FieldCodec<int> _repeated_connections_codec
        = pb::FieldCodec.ForInt32(66);
    public const int ConnectionsFieldNumber = 8;
    private int slaveId_;
    public const int SlaveIdFieldNumber = 9;
    private string deviceName_ = "";
    private readonly pbc::RepeatedField<DiagnoseResult> devices_ = new pbc::RepeatedField<DiagnoseResult>();
    private readonly pbc::RepeatedField<ErrorMesage> errors_ = new pbc::RepeatedField<ErrorMesage>();
    private readonly pbc::RepeatedField<int> connections_ = new pbc::RepeatedField<int>();

    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
        /// <summary>
        /// Zero is the default and is never written, so an unset status and ConfiguredUnknown
        /// cannot be told apart on the wire.
        /// </summary>
        public enum DeviceConfiguredStatus {
            [pbr::OriginalName("ConfiguredUnknown")]
            ConfiguredUnknown = 0,
            [pbr::OriginalName("ConfiguredOnline")]
            ConfiguredOnline = 1,
            [pbr::OriginalName("ConfiguredOffline")]
            ConfiguredOffline = 2,
            [pbr::OriginalName("NotConfiguredOnline")]
            NotConfiguredOnline = 3,
            [pbr::OriginalName("HotConnect")]
            HotConnect = 4,
            // Second names of the same values, as the converter uses them (allow_alias in Diagnose.proto).
            [pbr::OriginalName("DeviceConfiguredStatus_Undefined", PreferredAlias = false)]
            Undefined = 0,
            [pbr::OriginalName("DeviceConfiguredStatus_Match", PreferredAlias = false)]
            Match = 1,
            [pbr::OriginalName("DeviceConfiguredStatus_Missing", PreferredAlias = false)]
            Missing = 2,
            [pbr::OriginalName("DeviceConfiguredStatus_Excessive", PreferredAlias = false)]
            Excessive = 3,
            [pbr::OriginalName("DeviceConfiguredStatus_Mismatch")]
            Mismatch = 5,
        }

        public enum DeviceErrorStatus {
            [pbr::OriginalName("ErrorStatusUnknown")]
            ErrorStatusUnknown = 0,
            [pbr::OriginalName("ErrorStatusOk")]
            ErrorStatusOk = 1,
            [pbr::OriginalName("ErrorStatusWrong")]
            ErrorStatusWrong = 2,
            [pbr::OriginalName("ErrorStatusError")]
            ErrorStatusError = 3,
            /// <summary>
            /// Each of these shares its number with a name above, so reading 3 yields a value equal
            /// to both ErrorStatusError and Red, and either name works in comparisons.
            /// </summary>
            [pbr::OriginalName("DeviceErrorStatus_Undefined", PreferredAlias = false)]
            Undefined = 0,
            [pbr::OriginalName("DeviceErrorStatus_Green", PreferredAlias = false)]
            Green = 1,
            [pbr::OriginalName("DeviceErrorStatus_Yellow", PreferredAlias = false)]
            Yellow = 2,
            [pbr::OriginalName("DeviceErrorStatus_Red", PreferredAlias = false)]
            Red = 3,
        }
    }
}
}

#endregion
#endregion Designer generated code
