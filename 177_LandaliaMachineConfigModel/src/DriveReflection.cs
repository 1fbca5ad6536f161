#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Landalia.MachineConfig.Model {

  /// <summary>Holder for reflection information generated from Drive.proto</summary>
  public static class DriveReflection {

    #region Descriptor
    /// <summary>
    /// Holds the built descriptor. Only the static constructor assigns it. The CLR runs that
    /// constructor before any static member of the class is first used, so a reader going through
    /// the property never sees the null default.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Touching this property is what triggers the static constructor, so callers always get a
    /// descriptor that is fully built and already linked to its dependencies. Message and enum
    /// descriptors for the drive schema are reached from this object, in the same order as the CLR
    /// types registered below.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the same instance on every call. No lazy building or locking is needed here,
      // because the runtime's type-initialization guarantee runs the constructor exactly once and
      // makes other threads wait until it has finished.
      get { return descriptor; }
    }
    #endregion
    #region Static constructor
    /// <summary>
    /// Runs at most once per application domain, before the first use of the class. If anything
    /// inside throws, such as malformed base64 or a descriptor that does not match the registered
    /// CLR types, the class stays unusable. Every later access then fails with a
    /// TypeInitializationException that wraps the original error, so a fault here shows up far from
    /// its cause.
    /// </summary>
    static DriveReflection() {
      // The fragments are joined into one base64 string and decoded into the bytes of a serialized
      // file descriptor. The split into many literals only keeps source lines short and has no
      // meaning of its own. These bytes and the CLR type list passed below describe the same
      // schema and must be regenerated together. If a field or message is changed in one but not
      // the other, the runtime fails to bind the property names when the descriptor is built.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgtEcml2ZS5wcm90bxIYS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsGgtNb3Rv",
            "ci5wcm90bxoLQmFzaWMucHJvdG8aHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVy",
            "cy5wcm90bxoNT3B0aW9ucy5wcm90bxoJRWtvLnByb3RvIvUFCgVEcml2ZRJC",
            "ChBtb3Rvcl9zZXJ2b19kYXRhGAEgASgLMiguS3VrYS5NYWNoaW5lQ29uZmln",
            "Lk1vZGVsLk1vdG9yU2Vydm9EYXRhEj0KCnByb3BlcnRpZXMYAyABKAsyKS5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuRHJpdmVQcm9wZXJ0aWVzEkgKEHNs",
            "YXZlX3Byb3BlcnRpZXMYBCABKAsyLi5LdWthLk1hY2hpbmVDb25maWcuTW9k",
            "ZWwuRHJpdmVTbGF2ZVByb3BlcnRpZXMSNwoHZmlsdGVycxgFIAEoCzImLkt1",
            "a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5Ecml2ZUZpbHRlcnMSTwoUYWRkaXRp",
            "b25hbF9mdW5jdGlvbnMYBiADKAsyMS5LdWthLk1hY2hpbmVDb25maWcuTW9k",
            "ZWwuRHJpdmVBZGRpdGlvbmFsRnVuY3Rpb24SSwoSY29udHJvbF9wYXJhbWV0",
            "ZXJzGAcgAygLMi8uS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkRyaXZlQ29u",
            "dHJvbFBhcmFtZXRlchJRChhjb250cm9sX3BhcmFtZXRlcnNfaGRmdGMYCyAD",
            "KAsyLy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuRHJpdmVDb250cm9sUGFy",
            "YW1ldGVyElgKGWdsb2JhbF9jb250cm9sX3BhcmFtZXRlcnMYCCADKAsyNS5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuRHJpdmVHbG9iYWxDb250cm9sUGFy",
            "YW1ldGVyEl4KH2dsb2JhbF9jb250cm9sX3BhcmFtZXRlcnNfaGRmdGMYCiAD",
            "KAsyNS5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuRHJpdmVHbG9iYWxDb250",
            "cm9sUGFyYW1ldGVyEjUKDHNsYXZlX2RyaXZlcxgJIAMoCzIfLkt1a2EuTWFj",
            "aGluZUNvbmZpZy5Nb2RlbC5Ecml2ZUoECAIQAyK6AgoOTW90b3JTZXJ2b0Rh",
            "dGESEAoIbW90b3JfaWQYASABKAkSOwoKbW90b3JfZGF0YRgDIAEoCzInLkt1",
            "a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5GaWxlUmVmZXJlbmNlEjsKCnNlcnZv",
            "X2RhdGEYBCABKAsyJy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuRmlsZVJl",
            "ZmVyZW5jZRIPCgdjdXJyZW50GAUgASgFEjcKCnNlcnZvX3R5cGUYCCABKA4y",
            "Iy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuU2Vydm9UeXBlEj8KE3JhdGlv",
            "X21vdG9yX2VuY29kZXIYCSABKAsyIi5LdWthLk1hY2hpbmVDb25maWcuTW9k",
            "ZWwuRnJhY3Rpb24SEQoJbWF4X3NwZWVkGAogASgBIp8SCg9Ecml2ZVByb3Bl",
            "cnRpZXMSSwoEdHlwZRgBIAEoDjIwLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2Rl",
            "bC5Ecml2ZUF4aXNUeXBlRXhlY3V0aW9uQgvSwBkHVU5LTk9XThJBCg9tZXNz",
            "YWdlX2Rpc2FibGUYAiABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1",
            "ZUIL0sAZB1VOS05PV04SXAoYbW90aW9uX2RyaXZlcl9zaW11bGF0aW9uGAMg",
            "ASgOMi0uS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkRyaXZlU2ltdWxhdGlv",
            "bk1vZGVCC9LAGQdVTktOT1dOEnAKFWV4dF90b3JxdWVfb2ZfaW5lcnRpYRgE",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUIz0sAZL2FjaHNz",
            "cGV6LkF7eH0uQW50cmllYnNzdHJhbmcuR2V0cmllYmUuVHJhZWdoZWl0EnoK",
            "Dm1heGltYWxfZW5lcmd5GAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlQkTSwBlAYWNoc3NwZXouQXt4fS5NZWNoYW5pay5EeW5hbWlrLkVu",
            "ZXJnaWUubWF4WnVsYWVzc2lnZUJyZW1zZW5lcmdpZRJuChdyYW1wX3VwX3Rp",
            "bWVfdW5kZXJfbG9hZBgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVW",
            "YWx1ZUIv0sAZK2FjaHNzcGV6LkF7eH0uTWVjaGFuaWsuRHluYW1pay5Ib2No",
            "bGF1ZnplaXQSZAoOcmFtcF9zdG9wX3RpbWUYByABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuRG91YmxlVmFsdWVCLtLAGSphY2hzc3Blei5Be3h9Lk1lY2hhbmlr",
            "LkR5bmFtaWsuQWJicmVtc3plaXQSagoRa3RfY2hhcmFjdGVyaXN0aWMYCCAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlQjPSwBkvYWNoc3NwZXou",
            "QXt4fS5BbnRyaWVic3N0cmFuZy5TY2hhbHRlcl9rVF9Qcm9maWwSQgoPZGVs",
            "YXlfYWN0X3ZhbHVlGAkgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZh",
            "bHVlQgvSwBkHVU5LTk9XThJCCg9kZWxheV9jbWRfdmFsdWUYCiABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVCC9LAGQdVTktOT1dOEkMKEmlu",
            "dmVyc2lvbl9wb3NpdGlvbhgLIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29s",
            "VmFsdWVCC9LAGQdVTktOT1dOEkEKEGludmVyc2lvbl90b3JxdWUYDCABKAsy",
            "Gi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlQgvSwBkHVU5LTk9XThJDChJp",
            "bnZlcnNpb25fdmVsb2NpdHkYDSABKAsyGi5nb29nbGUucHJvdG9idWYuQm9v",
            "bFZhbHVlQgvSwBkHVU5LTk9XThJJChZtYXN0ZXJpbmdfY2hhbm5lbF9uYW1l",
            "GA4gASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlQgvSwBkHVU5L",
            "Tk9XThJBCg5tYXN0ZXJpbmdfdHlwZRgPIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZUIL0sAZB1VOS05PV04SfQoXbW9uaXRvcmluZ19wb3Np",
            "dGlvbl9sYWcYECABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVC",
            "PtLAGTphY2hzc3Blei5Be3h9LlJlZ2VsdW5nLlVlYmVyd2FjaHVuZy5TY2hs",
            "ZXBwZmVobGVyLlBvc2l0aW9uEowBChxtb25pdG9yaW5nX3Bvc2l0aW9uX2xh",
            "Z19zb2Z0GBEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQkjS",
            "wBlEYWNoc3NwZXouQXt4fS5SZWdlbHVuZy5VZWJlcndhY2h1bmcuU2NobGVw",
            "cGZlaGxlci5Qb3NpdGlvblVlYmVyaG9laHQSeQoQbW9uaXRvcmluZ19zcGVl",
            "ZBgSIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUJB0sAZPWFj",
            "aHNzcGV6LkF7eH0uQW50cmllYnNzdHJhbmcuRHJlaHphaGwuVWViZXJ3YWNo",
            "dW5nLklzdEdyb2Vzc2USRwoUbW9uaXRvcmluZ19zcGVlZF9sYWcYEyABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVCC9LAGQdVTktOT1dOEn8K",
            "DWxpbWl0X2N1cnJlbnQYFCABKAsyHC5nb29nbGUucHJvdG9idWYuRG91Ymxl",
            "VmFsdWVCStLAGUZhY2hzc3Blei5Be3h9LkFudHJpZWJzc3RyYW5nLm1heFp1",
            "bGFlc3NpZ2VQbGFudW5nc2tlbm5saW5pZS5TdHJvbS5pbGltEj4KC2xpbWl0",
            "X3NwZWVkGBUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvS",
            "wBkHVU5LTk9XThI5CgNla28YFiABKAsyLC5LdWthLk1hY2hpbmVDb25maWcu",
            "TW9kZWwuRWtvRHJpdmVQcm9wZXJ0aWVzEk0KEGFkZGl0aW9uYWxfYnJha2UY",
            "FyABKAsyMy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuQWRkaXRpb25hbEJy",
            "YWtlUHJvcGVydGllcxI4ChJjb250aW51b3VzX2N1cnJlbnQYGCABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSPQoXY29udGludW91c19jdXJy",
            "ZW50X3RpbWUYGSABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUS",
            "PwoZcmFtcF9zdG9wX3RpbWVfd2l0aF9icmFrZRgaIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5Eb3VibGVWYWx1ZRI0Cg5zd2JfdHJxX2ZhY3RvchgbIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZSLFAQoSRWtvRHJpdmVQcm9w",
            "ZXJ0aWVzEjcKBmFjdGl2ZRgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29s",
            "VmFsdWVCC9LAGQdVTktOT1dOEjsKBW1vdG9yGAIgASgLMiwuS3VrYS5NYWNo",
            "aW5lQ29uZmlnLk1vZGVsLkVrb01vdG9yUHJvcGVydGllcxI5CgRnZWFyGAMg",
            "ASgLMisuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkVrb0dlYXJQcm9wZXJ0",
            "aWVzIqYCChlBZGRpdGlvbmFsQnJha2VQcm9wZXJ0aWVzEjQKDmhvbGRpbmdf",
            "dG9ycXVlGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEjAK",
            "CmNsb3NlX3RpbWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWUSLwoJb3Blbl90aW1lGAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlEjAKCmRlbGF5X3RpbWUYBCABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "RG91YmxlVmFsdWUSPgoaZGlzYWJsZV9zaG9ydF9jaXJjdWl0X3N0b3AYBSAB",
            "KAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlIoUDChREcml2ZVNsYXZl",
            "UHJvcGVydGllcxI2CgR0eXBlGAEgASgOMiguS3VrYS5NYWNoaW5lQ29uZmln",
            "Lk1vZGVsLkRyaXZlU2xhdmVUeXBlEi0KCVJldmVyc2lvbhgCIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSLgoIU3BlZWRMYWcYAyABKAsyHC5n",
            "b29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSMQoLVG9ycXVlUmF0aW8YBCAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSMQoLUG9zaXRpb25M",
            "YWcYBSABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSMAoKVGVu",
            "c2lvbmluZxgGIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRI+",
            "Cgtla29fdGVuc2lvbhgHIAEoCzIpLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2Rl",
            "bC5Fa29TbGF2ZVRlbnNpb24ibwoLRHJpdmVGaWx0ZXISKAoCaWQYASABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSNgoQY29uZmlnX2ZpbGVf",
            "bmFtZRgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSJ3CgxE",
            "cml2ZUZpbHRlcnMSMgoDcHJlGAEgAygLMiUuS3VrYS5NYWNoaW5lQ29uZmln",
            "Lk1vZGVsLkRyaXZlRmlsdGVyEjMKBHBvc3QYAiADKAsyJS5LdWthLk1hY2hp",
            "bmVDb25maWcuTW9kZWwuRHJpdmVGaWx0ZXIifwoXRHJpdmVBZGRpdGlvbmFs",
            "RnVuY3Rpb24SLQoJaXNfYWN0aXZlGAEgASgLMhouZ29vZ2xlLnByb3RvYnVm",
            "LkJvb2xWYWx1ZRI1CgRmaWxlGAIgASgLMicuS3VrYS5NYWNoaW5lQ29uZmln",
            "Lk1vZGVsLkZpbGVSZWZlcmVuY2UiigMKFURyaXZlQ29udHJvbFBhcmFtZXRl",
            "chIqCgRuYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVl",
            "EiwKBmFjY2VzcxgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1",
            "ZRIzCg1ldmFsX2JvdW5kYXJ5GAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEisKBWluZGV4GAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJ",
            "bnQzMlZhbHVlEi8KCW1heF92YWx1ZRgFIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZRIvCgltaW5fdmFsdWUYBiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUSUwoOcGFyYW1ldGVyX3NldHMYByADKAsyOy5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuRHJpdmVDb250cm9sUGFyYW1ldGVy",
            "UGFyYW1ldGVyU2V0InwKIURyaXZlQ29udHJvbFBhcmFtZXRlclBhcmFtZXRl",
            "clNldBIqCgRuYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlEisKBXZhbHVlGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlIsUDChtEcml2ZUdsb2JhbENvbnRyb2xQYXJhbWV0ZXISKgoEbmFtZRgB",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIsCgZhY2Nlc3MY",
            "AiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMwoNZXZhbF9i",
            "b3VuZGFyeRgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIr",
            "CgVpbmRleBgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5VSW50MzJWYWx1ZRIv",
            "CgltYXhfdmFsdWUYBSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSLwoJbWluX3ZhbHVlGAYgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
            "Z1ZhbHVlEioKBHR5cGUYByABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSKwoFdmFsdWUYCCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSLwoJZGF0YV90eXBlGAkgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlKrkBChZEcml2ZUF4aXNUeXBlRXhlY3V0aW9uEicKI0RSSVZF",
            "X0FYSVNfVFlQRV9FWEVDVVRJT05fVU5ERUZJTkVEEAASJQohRFJJVkVfQVhJ",
            "U19UWVBFX0VYRUNVVElPTl9ST1RBVE9SEAESKAokRFJJVkVfQVhJU19UWVBF",
            "X0VYRUNVVElPTl9UUkFOU0xBVE9SEAISJQohRFJJVkVfQVhJU19UWVBFX0VY",
            "RUNVVElPTl9TUElORExFEAMqdwoTRHJpdmVTaW11bGF0aW9uTW9kZRIjCh9E",
            "UklWRV9TSU1VTEFUSU9OX01PREVfVU5ERUZJTkVEEAASHAoYRFJJVkVfU0lN",
            "VUxBVElPTl9NT0RFX09OEAESHQoZRFJJVkVfU0lNVUxBVElPTl9NT0RFX09G",
            "RhACKpwBCg5Ecml2ZVNsYXZlVHlwZRIeChpEUklWRV9TTEFWRV9UWVBFX1VO",
            "REVGSU5FRBAAEiMKH0RSSVZFX1NMQVZFX1RZUEVfUE9TSVRJT05fU0xBVkUQ",
            "ARIhCh1EUklWRV9TTEFWRV9UWVBFX1RPUlFVRV9TTEFWRRACEiIKHkRSSVZF",
            "X1NMQVZFX1RZUEVfVEVOU0lPTl9TTEFWRRADYgZwcm90bzM="));
      // The dependency array is read before this descriptor is built. Reading each dependency's
      // Descriptor property runs that class's static constructor first, so the motor, basic,
      // wrapper, options and eko descriptors always exist before this one. The protobuf library
      // checks them in order against the imports recorded in the decoded bytes, so reordering or
      // dropping an entry breaks the build. In the type info, the first array registers the three
      // top-level enums and the null means there are no file-level extensions. Each message entry
      // pairs a CLR type and its parser with the C# property names of its fields, in field order.
      // Drive lists ten names, so its descriptor must declare ten fields, while DriveProperties
      // lists twenty-seven. The four trailing nulls in each entry mean no oneofs, nested enums,
      // extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Landalia.MachineConfig.Model.MotorReflection.Descriptor, global::Landalia.MachineConfig.Model.BasicReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Landalia.MachineConfig.Model.OptionsReflection.Descriptor, global::Landalia.MachineConfig.Model.EkoReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Landalia.MachineConfig.Model.DriveAxisTypeExecution), typeof(global::Landalia.MachineConfig.Model.DriveSimulationMode), typeof(global::Landalia.MachineConfig.Model.DriveSlaveType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.Drive), global::Landalia.MachineConfig.Model.Drive.Parser, new[]{ "MotorServoData", "Properties", "SlaveProperties", "Filters", "AdditionalFunctions", "ControlParameters", "ControlParametersHdftc", "GlobalControlParameters", "GlobalControlParametersHdftc", "SlaveDrives" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.MotorServoData), global::Landalia.MachineConfig.Model.MotorServoData.Parser, new[]{ "MotorId", "MotorData", "ServoData", "Current", "ServoType", "RatioMotorEncoder", "MaxSpeed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveProperties), global::Landalia.MachineConfig.Model.DriveProperties.Parser, new[]{ "Type", "MessageDisable", "MotionDriverSimulation", "ExtTorqueOfInertia", "MaximalEnergy", "RampUpTimeUnderLoad", "RampStopTime", "KtCharacteristic", "DelayActValue", "DelayCmdValue", "InversionPosition", "InversionTorque", "InversionVelocity", "MasteringChannelName", "MasteringType", "MonitoringPositionLag", "MonitoringPositionLagSoft", "MonitoringSpeed", "MonitoringSpeedLag", "LimitCurrent", "LimitSpeed", "Eko", "AdditionalBrake", "ContinuousCurrent", "ContinuousCurrentTime", "RampStopTimeWithBrake", "SwbTrqFactor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.EkoDriveProperties), global::Landalia.MachineConfig.Model.EkoDriveProperties.Parser, new[]{ "Active", "Motor", "Gear" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AdditionalBrakeProperties), global::Landalia.MachineConfig.Model.AdditionalBrakeProperties.Parser, new[]{ "HoldingTorque", "CloseTime", "OpenTime", "DelayTime", "DisableShortCircuitStop" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveSlaveProperties), global::Landalia.MachineConfig.Model.DriveSlaveProperties.Parser, new[]{ "Type", "Reversion", "SpeedLag", "TorqueRatio", "PositionLag", "Tensioning", "EkoTension" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveFilter), global::Landalia.MachineConfig.Model.DriveFilter.Parser, new[]{ "Id", "ConfigFileName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveFilters), global::Landalia.MachineConfig.Model.DriveFilters.Parser, new[]{ "Pre", "Post" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveAdditionalFunction), global::Landalia.MachineConfig.Model.DriveAdditionalFunction.Parser, new[]{ "IsActive", "File" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveControlParameter), global::Landalia.MachineConfig.Model.DriveControlParameter.Parser, new[]{ "Name", "Access", "EvalBoundary", "Index", "MaxValue", "MinValue", "ParameterSets" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveControlParameterParameterSet), global::Landalia.MachineConfig.Model.DriveControlParameterParameterSet.Parser, new[]{ "Name", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.DriveGlobalControlParameter), global::Landalia.MachineConfig.Model.DriveGlobalControlParameter.Parser, new[]{ "Name", "Access", "EvalBoundary", "Index", "MaxValue", "MinValue", "Type", "Value", "DataType" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
