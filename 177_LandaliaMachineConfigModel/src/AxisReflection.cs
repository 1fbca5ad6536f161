#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Landalia.MachineConfig.Model {
  /// <summary>Holder for reflection information generated from Axis.proto</summary>
  public static class AxisReflection {

    #region Descriptor
    /// <summary>File descriptor for Axis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field set by the static constructor. C# guarantees that constructor has
      // finished before this getter runs. If building the descriptor threw, every access here
      // fails with a TypeInitializationException that wraps the original error, rather than
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Shared by every caller for the life of the process. It is written only inside the static
    /// constructor and has no setter, so once the type is initialized the same descriptor instance
    /// is always returned.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, and other threads wait until it completes. The order of steps
    /// matters: the bytes must be decoded before FromGeneratedCode can parse them. Reading each
    /// dependency's Descriptor property below runs that class's own static initialization first. So
    /// imported files are fully built before this one refers to them.
    /// </summary>
    static AxisReflection() {
      // The Base64 text is split into many literals only so it fits across lines; string.Concat
      // rejoins them into one string before decoding. Every character counts. Editing, dropping or
      // reordering a chunk either changes the decoded bytes, which then fail to parse or describe
      // different messages, or makes Convert.FromBase64String throw a FormatException for a bad
      // character or length. That exception surfaces as a failed type initialization on the first
      // use of Descriptor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgpBeGlzLnByb3RvEhhLdWthLk1hY2hpbmVDb25maWcuTW9kZWwaHmdvb2ds",
            "ZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxoLQmFzaWMucHJvdG8aC0RyaXZl",
            "LnByb3RvGg1PcHRpb25zLnByb3RvGhFEeW5hbWljRGF0YS5wcm90bxoRTW90",
            "aW9uTW9kZXMucHJvdG8i8wQKBEF4aXMSDgoGbnVtYmVyGAEgASgFEjUKDG1h",
            "c3Rlcl9kcml2ZRgDIAEoCzIfLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5E",
            "cml2ZRI8Cgpwcm9wZXJ0aWVzGAUgASgLMiguS3VrYS5NYWNoaW5lQ29uZmln",
            "Lk1vZGVsLkF4aXNQcm9wZXJ0aWVzEjsKCmJyYWtlX3Rlc3QYCCABKAsyJy5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuQXhpc0JyYWtlVGVzdBJCCg5ob21l",
            "X3Bvc2l0aW9ucxgGIAMoCzIqLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5B",
            "eGlzSG9tZVBvc2l0aW9uEkYKEHdvcmtzcGFjZV9yYW5nZXMYByADKAsyLC5L",
            "dWthLk1hY2hpbmVDb25maWcuTW9kZWwuQXhpc1dvcmtzcGFjZVJhbmdlEp4B",
            "Cgljb3VwbGluZ3MYCSADKAsyJi5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwu",
            "QXhpc0NvdXBsaW5nQmPSwBlfYWNoc3NwZXouQXt4fS5NZWNoYW5pay5LaW5l",
            "bWF0aWsuQWNoc2tvcHBsdW5nLk47YWNoc3NwZXouQXt4fS5NZWNoYW5pay5L",
            "aW5lbWF0aWsuQWNoc2tvcHBsdW5nLkQSOwoMZHluYW1pY19kYXRhGAogASgL",
            "MiUuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkR5bmFtaWNEYXRhEj8KDG1v",
            "dGlvbl9tb2RlcxgLIAEoCzIpLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5B",
            "eGlzTW90aW9uTW9kZXMisx8KDkF4aXNQcm9wZXJ0aWVzEj8KDGludGVycG9s",
            "YXRvchgCIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZUIL0sAZ",
            "B1VOS05PV04SQgoJYXhpc190eXBlGAMgASgOMiIuS3VrYS5NYWNoaW5lQ29u",
            "ZmlnLk1vZGVsLkF4aXNUeXBlQgvSwBkHVU5LTk9XThJICgxjb250cm9sX3R5",
            "cGUYLyABKA4yJS5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuQ29udHJvbFR5",
            "cGVCC9LAGQdVTktOT1dOEn8KEm1hc3RlcmluZ192ZWxvY2l0eRgEIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUJF0sAZQWFjaHNzcGV6LkF7",
            "eH0uQW50cmllYnNzdHJhbmcuSnVzdGFnZS5TZW5zb3Jpay5FTUQuR2VzY2h3",
            "aW5kaWdrZWl0EocBChptYXhpbXVtX21hc3RlcmluZ19kaXN0YW5jZRgFIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUJF0sAZQWFjaHNzcGV6",
            "LkF7eH0uQW50cmllYnNzdHJhbmcuSnVzdGFnZS5TZW5zb3Jpay5FTUQubWF4",
            "aW1hbGVEaXN0YW56ElAKHXN0YW5kc3RpbGxfdmVsb2NpdHlfdG9sZXJhbmNl",
            "GAYgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkHVU5L",
            "Tk9XThJCChBwb3NpdGlvbmluZ190aW1lGAcgASgLMhsuZ29vZ2xlLnByb3Rv",
            "YnVmLkludDMyVmFsdWVCC9LAGQdVTktOT1dOEkMKEXZlbG9jaXR5X2NwX2lu",
            "X3QxGAggASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWVCC9LAGQdV",
            "TktOT1dOEj0KC3ZlbF9tb3RfbW9uGAkgASgLMhsuZ29vZ2xlLnByb3RvYnVm",
            "LkludDMyVmFsdWVCC9LAGQdVTktOT1dOEkcKFHJvdGF0aW9uX3NwZWVkX2xp",
            "bWl0GAogASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkH",
            "VU5LTk9XThJnCgxtYXhpbXVtX2plcmsYCyABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuRG91YmxlVmFsdWVCM9LAGS9hY2hzc3Blei5Be3h9Lk1lY2hhbmlrLkR5",
            "bmFtaWsuVWViZXJob2VodW5nUnVjaxJACg1zdGVwX2Rpc3RhbmNlGAwgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkHVU5LTk9XThI8",
            "CglheGlzX2plcmsYDSABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWVCC9LAGQdVTktOT1dOEnkKFW1vdG9yX2F4aXNfZ2Vhcl9yYXRpbxgOIAEo",
            "CzIiLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5GcmFjdGlvbkI20sAZMmFj",
            "aHNzcGV6LkF7eH0uQW50cmllYnNzdHJhbmcuR2V0cmllYmUuVWViZXJzZXR6",
            "dW5nEl0KC3JlZF9hY2NfYXhjGA8gASgLMhsuZ29vZ2xlLnByb3RvYnVmLklu",
            "dDMyVmFsdWVCK9LAGSdhY2hzc3Blei5Be3h9LkhhbmR2ZXJmYWhyZW4ucmVk",
            "X2FjY19heGMSWwoLcmVkX2FjY19lbXgYECABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50MzJWYWx1ZUIp0sAZJWFjaHNzcGV6LkF7eH0uTm90QXVzRGF0ZW4u",
            "cmVkX2FjY19lbXgSTwodcmVkdWNlZF9hY2NlbGVyYXRpb25fb3ZlcnJpZGUY",
            "ESABKAsyGy5nb29nbGUucHJvdG9idWYuSW50MzJWYWx1ZUIL0sAZB1VOS05P",
            "V04SXQoLcmVkX3ZlbF9heGMYEiABKAsyGy5nb29nbGUucHJvdG9idWYuSW50",
            "MzJWYWx1ZUIr0sAZJ2FjaHNzcGV6LkF7eH0uSGFuZHZlcmZhaHJlbi5yZWRf",
            "dmVsX2F4YxJDChBhcG9fZGlzdGFuY2VfcHRwGBMgASgLMhwuZ29vZ2xlLnBy",
            "b3RvYnVmLkRvdWJsZVZhbHVlQgvSwBkHVU5LTk9XThJFChJwb3NpdGlvbmlu",
            "Z193aW5kb3cYFCABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVC",
            "C9LAGQdVTktOT1dOEmQKEG5vbWluYWxfdmVsb2NpdHkYFSABKAsyHC5nb29n",
            "bGUucHJvdG9idWYuRG91YmxlVmFsdWVCLNLAGShhY2hzc3Blei5Be3h9LkFu",
            "dHJpZWJzc3RyYW5nLm1heERyZWh6YWhsEnIKBW1hbWVzGBYgASgLMhwuZ29v",
            "Z2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQkXSwBlBYWNoc3NwZXouQXt4fS5B",
            "bnRyaWVic3N0cmFuZy5KdXN0YWdlLlNlbnNvcmlrLkVNRC5OdWxscHVua3RP",
            "ZmZzZXQSbgoPc29mdHdhcmVfYm91bmRzGBcgASgLMiMuS3VrYS5NYWNoaW5l",
            "Q29uZmlnLk1vZGVsLkF4aXNSYW5nZUIw0sAZLGFjaHNzcGV6LkF7eH0uTWVj",
            "aGFuaWsuS2luZW1hdGlrLkFjaHNiZXJlaWNoEkwKDmF4aXNfZGlyZWN0aW9u",
            "GBkgASgOMicuS3VrYS5NYWNoaW5lQ29uZmlnLk1vZGVsLkF4aXNEaXJlY3Rp",
            "b25CC9LAGQdVTktOT1dOElgKE21hc3RlcmluZ19kaXJlY3Rpb24YGiABKA4y",
            "Li5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuQ2FsaWJyYXRpb25EaXJlY3Rp",
            "b25CC9LAGQdVTktOT1dOEkgKF2ludGVycG9sYXRvcl9zaW11bGF0aW9uGBsg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZUIL0sAZB1VOS05PV04S",
            "QQoQam9nZ2luZ19wb3NzaWJsZRgcIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5C",
            "b29sVmFsdWVCC9LAGQdVTktOT1dOEk0KGmVtZXJnZW5jeV9zdG9wX2dlYXJf",
            "dG9ycXVlGB0gASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlQgvS",
            "wBkHVU5LTk9XThJEChNtb3ZlX2FzeW5jaHJvbm91c2x5GB4gASgLMhouZ29v",
            "Z2xlLnByb3RvYnVmLkJvb2xWYWx1ZUIL0sAZB1VOS05PV04SPgoNYXN5bmNf",
            "dDFfZmFzdBgfIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWVCC9LA",
            "GQdVTktOT1dOEkEKD3JhbXBfc3RvcF9ncm91cBgiIAEoCzIbLmdvb2dsZS5w",
            "cm90b2J1Zi5JbnQzMlZhbHVlQgvSwBkHVU5LTk9XThJKChlwb3NpdGlvbl90",
            "cmFja2VyX3JlcXVpcmVkGCMgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xW",
            "YWx1ZUIL0sAZB1VOS05PV04SQgoRZm9yd2FyZF9tYXN0ZXJpbmcYJCABKAsy",
            "Gi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlQgvSwBkHVU5LTk9XThI7Cgpk",
            "cml2ZV9zaWRlGCUgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZUIL",
            "0sAZB1VOS05PV04SQgoRc2Vuc29yX3NpbXVsYXRpb24YJiABKAsyGi5nb29n",
            "bGUucHJvdG9idWYuQm9vbFZhbHVlQgvSwBkHVU5LTk9XThJMCgxlbmNvZGVy",
            "X2RhdGEYJyABKAsyKS5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuQXhpc0Vu",
            "Y29kZXJEYXRhQgvSwBkHVU5LTk9XThKNAQoOcm90YXRpb25fbGltaXQYKCAB",
            "KAsyIy5LdWthLk1hY2hpbmVDb25maWcuTW9kZWwuQXhpc1JhbmdlQlDSwBlM",
            "YWNoc3NwZXouQXt4fS5NZWNoYW5pay5LaW5lbWF0aWsuQWNoc2JlcmVpY2gu",
            "VWViZXJ3YWNodW5nLlBvc2l0aW9uVWViZXJob2VodBJ+ChRtYXhpbXVtX3Nw",
            "ZWVkX2ZhY3RvchgpIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1",
            "ZUJC0sAZPmFjaHNzcGV6LkF7eH0uQW50cmllYnNzdHJhbmcuRHJlaHphaGwu",
            "VWViZXJ3YWNodW5nLlNvbGxHcm9lc3NlEvsBChFkZWZhdWx0X2xvYWRfZGF0",
            "YRgqIAEoCzIiLkt1a2EuTWFjaGluZUNvbmZpZy5Nb2RlbC5Mb2FkRGF0YUK7",
            "ARgB0sAZtAFhY2hzc3Blei5Be3h9Llp1c2F0emxhc3QuTWFzc2UsYWNoc3Nw",
            "ZXouQXt4fS5adXNhdHpsYXN0Lk1hc3NlbnNjaHdlcnB1bmt0LGFjaHNzcGV6",
            "LkF7eH0uWnVzYXR6bGFzdC5PcmllbnRpZXJ1bmdIYXVwdHRyYWVnaGVpdHNh",
            "Y2hzZW4sYWNoc3NwZXouQXt4fS5adXNhdHpsYXN0LkhhdXB0dHJhZWdoZWl0",
            "c21vbWVudGUSTQobdmVsb2NpdHlfcmVkdWN0aW9uX2Vjb19tb2RlGCsgASgL",
            "MhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFsdWVCC9LAGQdVTktOT1dOElEK",
            "H2FjY2VsZXJhdGlvbl9yZWR1Y3Rpb25fZWNvX21vZGUYLCABKAsyGy5nb29n",
            "bGUucHJvdG9idWYuSW50MzJWYWx1ZUIL0sAZB1VOS05PV04SRAoSbWFzdGVy",
            "aW5nX3NlcXVlbmNlGC0gASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDMyVmFs",
            "dWVCC9LAGQdVTktOT1dOEkEKEG1vZGVsX2NvbnRyb2xsZWQYLiABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuQm9vbFZhbHVlQgvSwBkHVU5LTk9XThJDChB2ZWxv",
            "Y2l0eV9jb21tYW5kGDAgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZh",
            "bHVlQgvSwBkHVU5LTk9XThJHChRhY2NlbGVyYXRpb25fY29tbWFuZBgxIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUIL0sAZB1VOS05PV04S",
            "SwoacmVjb3ZlcnlfbWFzdGVyaW5nX2VuYWJsZWQYMiABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuQm9vbFZhbHVlQgvSwBkHVU5LTk9XTiJ/CglBeGlzUmFuZ2US",
            "OAoFdXBwZXIYASABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVC",
            "C9LAGQdVTktOT1dOEjgKBWxvd2VyGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LkRvdWJsZVZhbHVlQgvSwBkHVU5LTk9XTiKMAgoPQXhpc0VuY29kZXJEYXRh",
            "EjoKCWF2YWlsYWJsZRgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWVCC9LAGQdVTktOT1dOEjoKCWlzX2xpbmVhchgCIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5Cb29sVmFsdWVCC9LAGQdVTktOT1dOEjkKBm9mZnNldBgDIAEo",
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZUIL0sAZB1VOS05PV04S",
            "RgoTcmF0aW9fbW90b3JfZW5jb2RlchgEIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZUIL0sAZB1VOS05PV04iiQIKDUF4aXNCcmFrZVRlc3QS",
            "OgoJYWN0aXZhdGVkGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1",
            "ZUIL0sAZB1VOS05PV04SOwoIYXhpc192ZWwYAiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuRG91YmxlVmFsdWVCC9LAGQdVTktOT1dOEj0KCnRyYXZfYW5nbGUY",
            "AyABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWVCC9LAGQdVTktO",
            "T1dOEkAKDXNhZmV0eV9mYWN0b3IYBCABKAsyHC5nb29nbGUucHJvdG9idWYu",
            "RG91YmxlVmFsdWVCC9LAGQdVTktOT1dOInMKEEF4aXNIb21lUG9zaXRpb24S",
            "LgoIcG9zaXRpb24YASABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFs",
            "dWUSLwoJdG9sZXJhbmNlGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJs",
            "ZVZhbHVlIqsBChJBeGlzV29ya3NwYWNlUmFuZ2USLgoIbmVnYXRpdmUYASAB",
            "KAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSLgoIcG9zaXRpdmUY",
            "AiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSNQoQd29ya3Nw",
            "YWNlX251bWJlchgDIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVl",
            "ImkKDEF4aXNDb3VwbGluZxIcChRjb3VwbGluZ19heGlzX251bWJlchgBIAEo",
            "BRI7Cg9jb3VwbGluZ19mYWN0b3IYAyABKAsyIi5LdWthLk1hY2hpbmVDb25m",
            "aWcuTW9kZWwuRnJhY3Rpb24qaAoIQXhpc1R5cGUSFwoTQVhJU19UWVBFX1VO",
            "REVGSU5FRBAAEhQKEEFYSVNfVFlQRV9MSU5FQVIQARIWChJBWElTX1RZUEVf",
            "Uk9UQVRPUlkQAxIVChFBWElTX1RZUEVfRU5ETEVTUxAFKsIBCgtDb250cm9s",
            "VHlwZRIaChZDT05UUk9MX1RZUEVfVU5ERUZJTkVEEAASIQodQ09OVFJPTF9U",
            "WVBFX1BPU0lUSU9OX0NPTlRST0wQARIoCiRDT05UUk9MX1RZUEVfUE9TSVRJ",
            "T05fVE9SUVVFX0NPTlRST0wQAhInCiNDT05UUk9MX1RZUEVfUE9TSVRJT05f",
            "Rk9SQ0VfQ09OVFJPTBADEiEKHUNPTlRST0xfVFlQRV9WRUxPQ0lUWV9DT05U",
            "Uk9MEAQqXgoUQ2FsaWJyYXRpb25EaXJlY3Rpb24SIgoeQ0FMSUJSQVRJT05f",
            "RElSRUNUSU9OX1BPU0lUSVZFEAASIgoeQ0FMSUJSQVRJT05fRElSRUNUSU9O",
            "X05FR0FUSVZFEAEqcAoNQXhpc0RpcmVjdGlvbhIcChhBWElTX0RJUkVDVElP",
            "Tl9VTkRFRklORUQQABIbChdBWElTX0RJUkVDVElPTl9QT1NJVElWRRABEiQK",
            "F0FYSVNfRElSRUNUSU9OX05FR0FUSVZFEP///////////wFiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and links them to the listed dependency descriptors.
      // Google.Protobuf checks that these dependencies agree with the imports recorded in the
      // bytes, by count and by name in order, and throws if they differ, so the array must change
      // whenever the imports do. The first GeneratedClrTypeInfo lists the top-level enums
      // AxisType, ControlType, CalibrationDirection and AxisDirection, with null for extensions.
      // The inner array binds each message, by position in declaration order, to its CLR type and
      // parser. Each name list binds properties to fields by position: Axis's nine names pair with
      // its fields in declared order, so removing or reordering one shifts every later binding.
      // The four trailing nulls mean a type has no oneofs, nested enums, extensions or nested
      // messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Landalia.MachineConfig.Model.BasicReflection.Descriptor, global::Landalia.MachineConfig.Model.DriveReflection.Descriptor, global::Landalia.MachineConfig.Model.OptionsReflection.Descriptor, global::Landalia.MachineConfig.Model.DynamicDataReflection.Descriptor, global::Landalia.MachineConfig.Model.MotionModesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Landalia.MachineConfig.Model.AxisType), typeof(global::Landalia.MachineConfig.Model.ControlType), typeof(global::Landalia.MachineConfig.Model.CalibrationDirection), typeof(global::Landalia.MachineConfig.Model.AxisDirection), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.Axis), global::Landalia.MachineConfig.Model.Axis.Parser, new[]{ "Number", "MasterDrive", "Properties", "BrakeTest", "HomePositions", "WorkspaceRanges", "Couplings", "DynamicData", "MotionModes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisProperties), global::Landalia.MachineConfig.Model.AxisProperties.Parser, new[]{ "Interpolator", "AxisType", "ControlType", "MasteringVelocity", "MaximumMasteringDistance", "StandstillVelocityTolerance", "PositioningTime", "VelocityCpInT1", "VelMotMon", "RotationSpeedLimit", "MaximumJerk", "StepDistance", "AxisJerk", "MotorAxisGearRatio", "RedAccAxc", "RedAccEmx", "ReducedAccelerationOverride", "RedVelAxc", "ApoDistancePtp", "PositioningWindow", "NominalVelocity", "Mames", "SoftwareBounds", "AxisDirection", "MasteringDirection", "InterpolatorSimulation", "JoggingPossible", "EmergencyStopGearTorque", "MoveAsynchronously", "AsyncT1Fast", "RampStopGroup", "PositionTrackerRequired", "ForwardMastering", "DriveSide", "SensorSimulation", "EncoderData", "RotationLimit", "MaximumSpeedFactor", "DefaultLoadData", "VelocityReductionEcoMode", "AccelerationReductionEcoMode", "MasteringSequence", "ModelControlled", "VelocityCommand", "AccelerationCommand", "RecoveryMasteringEnabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisRange), global::Landalia.MachineConfig.Model.AxisRange.Parser, new[]{ "Upper", "Lower" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisEncoderData), global::Landalia.MachineConfig.Model.AxisEncoderData.Parser, new[]{ "Available", "IsLinear", "Offset", "RatioMotorEncoder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisBrakeTest), global::Landalia.MachineConfig.Model.AxisBrakeTest.Parser, new[]{ "Activated", "AxisVel", "TravAngle", "SafetyFactor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisHomePosition), global::Landalia.MachineConfig.Model.AxisHomePosition.Parser, new[]{ "Position", "Tolerance" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisWorkspaceRange), global::Landalia.MachineConfig.Model.AxisWorkspaceRange.Parser, new[]{ "Negative", "Positive", "WorkspaceNumber" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Landalia.MachineConfig.Model.AxisCoupling), global::Landalia.MachineConfig.Model.AxisCoupling.Parser, new[]{ "CouplingAxisNumber", "CouplingFactor" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
