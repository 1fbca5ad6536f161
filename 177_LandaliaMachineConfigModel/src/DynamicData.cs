#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Landalia.MachineConfig.Model {

  /// <summary>Holder for reflection information generated from DynamicData.proto</summary>
  public static class DynamicDataReflection {

    #region Descriptor
    /// <summary>File descriptor for DynamicData.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached descriptor without rebuilding it. The CLR runs the static constructor
      // before the first access to any static member of this class, so this getter never observes
      // the field before it is assigned.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, by the static constructor. Nothing else in the class assigns it, so
    /// after type initialization it always holds the same FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this at most once per application domain and serializes concurrent first
    /// accesses, so no locking is needed here. If any step throws, for example on malformed Base64
    /// or a descriptor that does not match the dependencies, every later use of this class raises
    /// TypeInitializationException rather than retrying.
    /// </summary>
    static DynamicDataReflection() {
      // The fragments are joined by string.Concat before decoding, so only the concatenated text
      // has to be valid Base64, and a single bad character anywhere makes Convert.FromBase64String
      // throw FormatException. The bytes form one serialized descriptor. Editing a fragment by
      // hand changes the whole encoded schema, so the blob should be replaced as a unit.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFEeW5hbWljRGF0YS5wcm90bxIYS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVs",
            "GgtCYXNpYy5wcm90bxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3Rv",
            "Gg1PcHRpb25zLnByb3RvIt8ECgtEeW5hbWljRGF0YRI/CghnZW9tZXRyeRgB",
            "IAEoCzItLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5EeW5hbWljRGF0YUdl",
            "b21ldHJ5EjcKBGdlYXIYAiABKAsyKS5LdWthLk1hY2hpbmVDb25maWcuTW9k",
            "ZWwuRHluYW1pY0RhdGFHZWFyEjkKBW1vdG9yGAMgASgLMiouS3VrYS5NYWNo",
            "aW5lQ29uZmlnLk1vZGVsLkR5bmFtaWNEYXRhTW90b3ISSAoPYWRkaXRpb25h",
            "bF9sb2FkGAQgASgLMiIuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkxvYWRE",
            "YXRhQgvSwBkHVU5LTk9XThI/ChlhZGRpdGlvbmFsX2xvYWRfcmVmZXJlbmNl",
            "GAggASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjIKBnNwcmlu",
            "ZxgFIAEoCzIgLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5TcHJpbmdIABIw",
            "CgVIeWRybxgGIAEoCzIfLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5IeWRy",
            "b0gAEk4KEHBhc3NpdmVfZ2VvbWV0cnkYByABKAsyNC5LdWthLk1hY2hpbmVD",
            "b25maWcuTW9kZWwuRHluYW1pY0RhdGFQYXNzaXZlR2VvbWV0cnkSQgoeY291",
            "bnRlcl9iYWxhbmNlX3N5c3RlbV9lbmFibGVkGAkgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkJvb2xWYWx1ZUIWChRDb3VudGVyQmFsYW5jZVN5c3RlbSLnAwoF",
            "SHlkcm8SKAoCazAYASABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWUSJwoBchgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIn",
            "CgFsGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEicKAWEY",
            "BCABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKAoCdjAYBSAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKAoCcDAYBiABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKAoCcDEYByABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKwoFa2FwcGEYCCABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKAoCbDIYCSABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuRG91YmxlVmFsdWUSKAoCbDMYCiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuRG91YmxlVmFsdWUSNAoPZm9yY2VfZGlyZWN0aW9uGAwgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWVKBAgLEAwi+AIKBlNwcmlu",
            "ZxIoCgJrMBgBIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIn",
            "CgFyGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEicKAWwY",
            "AyABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKgoEcmF0ZRgE",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRItCgdwcmVMb2Fk",
            "GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEigKAmwyGAYg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEigKAmwzGAcgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEkMKCG1vdW50aW5nGAgg",
            "ASgOMjEuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkR5bmFtaWNEYXRhTW91",
            "bnRpbmdUeXBlIrsDChBEeW5hbWljRGF0YU1vdG9yEmUKAXMYASABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVCPNLAGThhY2hzc3Blei5Be3h9",
            "LkFudHJpZWJzc3RyYW5nLk1vdG9yLkZha3RvclBsYW51bmdzcmVzZXJ2ZRJ1",
            "CgltYXhfZV9raW4YAiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWVCRNLAGUBhY2hzc3Blei5Be3h9Lk1lY2hhbmlrLkR5bmFtaWsuRW5lcmdp",
            "ZS5tYXhadWxhZXNzaWdlQ3Jhc2hlbmVyZ2llEj4KC3RycV9yYXRlX2VtGAMg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkHVU5LTk9X",
            "ThI4CgdlbmFibGVkGAUgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1",
            "ZUIL0sAZB1VOS05PV04STwoTY3VzdG9tX3NwZWVkX3RvcnF1ZRgEIAMoCzIl",
            "Lkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5TcGVlZFRvcnF1ZUIL0sAZB1VO",
            "S05PV04iggMKE0R5bmFtaWNEYXRhR2VvbWV0cnkSVAoEbWFzcxgBIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUIo0sAZJGFjaHNzcGV6LkF7",
            "eH0uTWVjaGFuaWsuRHluYW1pay5NYXNzZRKlAQoFZnJhbWUYAiABKAsyHy5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuRnJhbWVCddLAGXFhY2hzc3Blei5B",
            "e3h9Lk1lY2hhbmlrLkR5bmFtaWsuTWFzc2Vuc2Nod2VycHVua3Q7YWNoc3Nw",
            "ZXouQXt4fS5NZWNoYW5pay5EeW5hbWlrLk9yaWVudGllcnVuZ0hhdXB0dHJh",
            "ZWdoZWl0c2FjaHNlbhJtCgdpbmVydGlhGAMgASgLMiEuS3VrYS5NYWNoaW5l",
            "Q29uZmlnLk1vZGVsLkluZXJ0aWFCOdLAGTVhY2hzc3Blei5Be3h9Lk1lY2hh",
            "bmlrLkR5bmFtaWsuSGF1cHR0cmFlZ2hlaXRzbW9tZW50ZSKXAgoaRHluYW1p",
            "Y0RhdGFQYXNzaXZlR2VvbWV0cnkSNwoEbWFzcxgBIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5Eb3VibGVWYWx1ZUIL0sAZB1VOS05PV04SOwoFZnJhbWUYAiAB",
            "KAsyHy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuRnJhbWVCC9LAGQdVTktO",
            "T1dOEj8KB2luZXJ0aWEYAyABKAsyIS5LdWthLk1hY2hpbmVDb25maWcuTW9k",
            "ZWwuSW5lcnRpYUIL0sAZB1VOS05PV04SQgoPY291cGxpbmdfZmFjdG9yGAQg",
            "ASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkHVU5LTk9X",
            "TiKLCgoPRHluYW1pY0RhdGFHZWFyEmoKAm1nGAEgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLkRvdWJsZVZhbHVlQkDSwBk8YWNoc3NwZXouQXt4fS5BbnRyaWVi",
            "c3N0cmFuZy5HZXRyaWViZS5adWxhZXNzaWdlc0RhdWVyTW9tZW50EpcBCgd0",
            "cnFfdG9sGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQmjS",
            "wBlkYWNoc3NwZXouQXt4fS5BbnRyaWVic3N0cmFuZy5HZXRyaWViZS5EcmVo",
            "bW9tZW50RHJlaHphaGxLZW5ubGluaWUuRHJlaG1vbWVudC5VZWJlcndhY2h1",
            "bmcuSXN0Z3JvZXNzZRJxCgVtZ19lbRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5Eb3VibGVWYWx1ZUJE0sAZQGFjaHNzcGV6LkF7eH0uQW50cmllYnNzdHJh",
            "bmcuR2V0cmllYmUubWF4WnVsYWVzc2lnZXNOb3RhdXNNb21lbnQSWgoEamVy",
            "axgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUIu0sAZKmFj",
            "aHNzcGV6LkF7eH0uQW50cmllYnNzdHJhbmcuR2V0cmllYmUuUnVjaxI+Cgt0",
            "cnFfcmF0ZV9lbRgMIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
            "ZUIL0sAZB1VOS05PV04SiQEKBnhfYXhpcxgFIAEoCzIpLkt1a2EuTWFjaGlu",
            "ZUNvbmZpZy5Nb2RlbC5YVG9ycXVlQ2hhckxpbmVCTtLAGUphY2hzc3Blei5B",
            "e3h9LkFudHJpZWJzc3RyYW5nLkdldHJpZWJlLkRyZWhtb21lbnREcmVoemFo",
            "bEtlbm5saW5pZS5EcmVoemFobBKLAQoGeV9heGlzGAYgASgLMikuS3VrYS5N",
            "YWNoaW5lQ29uZmlnLk1vZGVsLllUb3JxdWVDaGFyTGluZUJQ0sAZTGFjaHNz",
            "cGV6LkF7eH0uQW50cmllYnNzdHJhbmcuR2V0cmllYmUuRHJlaG1vbWVudERy",
            "ZWh6YWhsS2VubmxpbmllLkRyZWhtb21lbnQSSAoMc3BlZWRfdG9ycXVlGAsg",
            "AygLMiUuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLlNwZWVkVG9ycXVlQgvS",
            "wBkHVU5LTk9XThJeCgJyaBgHIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3Vi",
            "bGVWYWx1ZUI00sAZMGFjaHNzcGV6LkF7eH0uQW50cmllYnNzdHJhbmcuUmVp",
            "YnVuZy5IYWZ0cmVpYnVuZxJhCgJydhgIIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5Eb3VibGVWYWx1ZUI30sAZM2FjaHNzcGV6LkF7eH0uQW50cmllYnNzdHJh",
            "bmcuUmVpYnVuZy52aXNrb3NlUmVpYnVuZxJlCgJyehgJIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUI70sAZN2FjaHNzcGV6LkF7eH0uQW50",
            "cmllYnNzdHJhbmcuUmVpYnVuZy5aYWhuZmxhbmtlbnJlaWJ1bmcSVQoCYWQY",
            "CiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVCK9LAGSdhY2hz",
            "c3Blei5Be3h9LkFudHJpZWJzc3RyYW5nLlJlaWJ1bmcuQWQivgIKD1hUb3Jx",
            "dWVDaGFyTGluZRIpCgN4XzEYASABKAsyHC5nb29nbGUucHJvdG9idWYuRG91",
            "YmxlVmFsdWUSKQoDeF8yGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlEikKA3hfMxgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVW",
            "YWx1ZRIpCgN4XzQYBCABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWUSKQoDeF81GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVl",
            "EikKA3hfNhgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIp",
            "CgN4XzcYByABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUiaAoL",
            "U3BlZWRUb3JxdWUSKwoFc3BlZWQYASABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "RG91YmxlVmFsdWUSLAoGdG9ycXVlGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LkRvdWJsZVZhbHVlIr4CCg9ZVG9ycXVlQ2hhckxpbmUSKQoDeV8xGAEgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEikKA3lfMhgCIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIpCgN5XzMYAyABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSKQoDeV80GAQgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEikKA3lfNRgFIAEoCzIcLmdvb2ds",
            "ZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIpCgN5XzYYBiABKAsyHC5nb29nbGUu",
            "cHJvdG9idWYuRG91YmxlVmFsdWUSKQoDeV83GAcgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLkRvdWJsZVZhbHVlIkoKEk1hY2hpbmVEeW5hbWljRGF0YRI0Cghw",
            "bGF0Zm9ybRgBIAEoCzIiLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5QbGF0",
            "Zm9ybSJLCghQbGF0Zm9ybRI/CghnZW9tZXRyeRgBIAEoCzItLkt1a2EuTWFj",
            "aGluZUNvbmZpZy5Nb2RlbC5EeW5hbWljRGF0YUdlb21ldHJ5KrYBChdEeW5h",
            "bWljRGF0YU1vdW50aW5nVHlwZRIoCiREWU5BTUlDX0RBVEFfTU9VTlRJTkdf",
            "VFlQRV9VTkRFRklORUQQABIkCiBEWU5BTUlDX0RBVEFfTU9VTlRJTkdfVFlQ",
            "RV9GTE9PUhABEiYKIkRZTkFNSUNfREFUQV9NT1VOVElOR19UWVBFX0NFSUxJ",
            "TkcQAhIjCh9EWU5BTUlDX0RBVEFfTU9VTlRJTkdfVFlQRV9XQUxMEANiBnBy",
            "b3RvMw=="));
      // The dependency array names Basic, the well-known wrapper types and Options. Reading each
      // Descriptor property first runs that class's own static initialization, so those
      // descriptors exist before this one is linked. In the GeneratedClrTypeInfo tree, the first
      // array lists the file's top-level enums, the null means no extensions, and the entries
      // after that pair with the descriptor's messages by position. Each property-name array gives
      // the C# property for every field in declaration order. For example, DynamicData lists nine
      // names, so its message must declare nine fields. DynamicData is also the only entry with a
      // oneof name, CounterBalanceSystem. The three trailing nulls on each entry mean no nested
      // enums, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Landalia.MachineConfig.Model.BasicReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Landalia.MachineConfig.Model.OptionsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Landalia.MachineConfig.Model.DynamicDataMountingType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DynamicData), global::Landalia.MachineConfig.Model.DynamicData.Parser, new[]{ "Geometry", "Gear", "Motor", "AdditionalLoad", "AdditionalLoadReference", "Spring", "Hydro", "PassiveGeometry", "CounterBalanceSystemEnabled" }, new[]{ "CounterBalanceSystem" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.Hydro), global::Landalia.MachineConfig.Model.Hydro.Parser, new[]{ "K0", "R", "L", "A", "V0", "P0", "P1", "Kappa", "L2", "L3", "ForceDirection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.Spring), global::Landalia.MachineConfig.Model.Spring.Parser, new[]{ "K0", "R", "L", "Rate", "PreLoad", "L2", "L3", "Mounting" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DynamicDataMotor), global::Landalia.MachineConfig.Model.DynamicDataMotor.Parser, new[]{ "S", "MaxEKin", "TrqRateEm", "Enabled", "CustomSpeedTorque" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DynamicDataGeometry), global::Landalia.MachineConfig.Model.DynamicDataGeometry.Parser, new[]{ "Mass", "Frame", "Inertia" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DynamicDataPassiveGeometry), global::Landalia.MachineConfig.Model.DynamicDataPassiveGeometry.Parser, new[]{ "Mass", "Frame", "Inertia", "CouplingFactor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DynamicDataGear), global::Landalia.MachineConfig.Model.DynamicDataGear.Parser, new[]{ "Mg", "TrqTol", "MgEm", "Jerk", "TrqRateEm", "XAxis", "YAxis", "SpeedTorque", "Rh", "Rv", "Rz", "Ad" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.XTorqueCharLine), global::Landalia.MachineConfig.Model.XTorqueCharLine.Parser, new[]{ "X1", "X2", "X3", "X4", "X5", "X6", "X7" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.SpeedTorque), global::Landalia.MachineConfig.Model.SpeedTorque.Parser, new[]{ "Speed", "Torque" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.YTorqueCharLine), global::Landalia.MachineConfig.Model.YTorqueCharLine.Parser, new[]{ "Y1", "Y2", "Y3", "Y4", "Y5", "Y6", "Y7" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.MachineDynamicData), global::Landalia.MachineConfig.Model.MachineDynamicData.Parser, new[]{ "Platform" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.Platform), global::Landalia.MachineConfig.Model.Platform.Parser, new[]{ "Geometry" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #region Enums
  /// <summary>
  /// Protobuf enum whose C# members use short names, while OriginalName keeps the full schema name
  /// that reflection, JSON formatting and parsing use. On the wire only the integer travels. A
  /// proto3 field of this type that receives a number with no member here still holds that number
  /// as a cast value rather than failing to parse.
  /// </summary>
  public enum DynamicDataMountingType {
    /// <summary>
    /// Zero is the proto3 default, so a message whose mounting field was never set, or was read
    /// from input that omitted it, reports Undefined instead of Floor.
    /// </summary>
    [pbr::OriginalName("DYNAMIC_DATA_MOUNTING_TYPE_UNDEFINED")] Undefined = 0,
    /// <summary>
    /// Wire value 1. Its JSON and text name is the prefixed OriginalName, not the C# member name,
    /// so renaming this member does not change serialized output, but changing the attribute does.
    /// </summary>
    [pbr::OriginalName("DYNAMIC_DATA_MOUNTING_TYPE_FLOOR")] Floor = 1,
    /// <summary>
    /// Wire value 2. Because serialized data stores only the number, changing this value would make
    /// previously stored Ceiling data read back as a different member.
    /// </summary>
    [pbr::OriginalName("DYNAMIC_DATA_MOUNTING_TYPE_CEILING")] Ceiling = 2,
    /// <summary>
    /// Wire value 3, the highest declared member. Any larger number arriving from the wire is kept
    /// as an unnamed enum value that none of these four names match.
    /// </summary>
    [pbr::OriginalName("DYNAMIC_DATA_MOUNTING_TYPE_WALL")] Wall = 3,
  }

  #endregion
}

#endregion Designer generated code
