/*
 * Extends kdistPINVOKE with the native calls for a vector of test-pair references: creating it,
 * reading its size and items, appending, clearing and removing by index. Indices are plain ints
 * whose range the managed side does not check.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kdist library that the kLib modules (209) call.</summary>
internal partial class kdistPINVOKE {

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_TestPairRefVector__SWIG_0")]
  public static extern IntPtr new_TestPairRefVector__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairRefVector_size")]
  public static extern int TestPairRefVector_size(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer that the caller must wrap.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairRefVector_getitem")]
  public static extern IntPtr TestPairRefVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairRefVector_Add")]
  public static extern void TestPairRefVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairRefVector_Clear")]
  public static extern void TestPairRefVector_Clear(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TestPairRefVector_RemoveAt")]
  public static extern void TestPairRefVector_RemoveAt(HandleRef jarg1, int jarg2);
}

}
