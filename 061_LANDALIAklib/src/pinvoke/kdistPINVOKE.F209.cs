/*
 * Extends kdistPINVOKE with the native calls for building and reading sets of test pairs and the
 * pairs themselves. Objects go in as HandleRef, which keeps their wrappers alive during the call,
 * and come back as raw IntPtr for the caller to wrap. Errors arrive through the exception
 * callbacks registered by the same class.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kdist library that the kLib modules (209) call.</summary>
internal partial class kdistPINVOKE {

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_TestPairSet__SWIG_F209")]
  public static extern IntPtr new_TestPairSet__SWIG_F209();

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairSet_createRef__SWIG_F209")]
  public static extern IntPtr TestPairSet_createRef__SWIG_F209(HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairSet_size")]
  public static extern int TestPairSet_size(HandleRef jarg1);

  /// <summary>
  /// The index is a plain int, and the managed side does not check its range.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairSet_getitem")]
  public static extern IntPtr TestPairSet_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairSet_Add")]
  public static extern void TestPairSet_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairSet_AddRange")]
  public static extern void TestPairSet_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPair_createRef__SWIG_0")]
  public static extern IntPtr TestPair_createRef__SWIG_0(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPair_createRef__SWIG_1")]
  public static extern IntPtr TestPair_createRef__SWIG_1(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPair_getFirst")]
  public static extern IntPtr TestPair_getFirst(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPair_getSecond")]
  public static extern IntPtr TestPair_getSecond(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_TestPair")]
  public static extern void delete_TestPair(HandleRef jarg1);
}

}
