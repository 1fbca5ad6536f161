/*
 * Declares more kcollisionutils entry points: adding to and reading a collision check list vector,
 * and querying or stopping a collision check termination object. That object reports whether it
 * has ended, how many checks ran, how many seconds remain, and two name lists. All handles are
 * passed as HandleRef, so the managed wrapper stays reachable until each call returns.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kcollisionutils library that the kLib modules (209) call.</summary>
internal partial class kcollisionutilsPINVOKE {

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListVector_Add")]
  public static extern void CollisionCheckListVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListVector_size")]
  public static extern int CollisionCheckListVector_size(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListVector_getitem")]
  public static extern IntPtr CollisionCheckListVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_terminate")]
  public static extern void CollisionCheckTermination_terminate(HandleRef jarg1);

  /// <summary>
  /// With no MarshalAs given, the bool result is read as a 4-byte BOOL.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_isTerminated")]
  public static extern bool CollisionCheckTermination_isTerminated(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_getNumCollisionChecks")]
  public static extern int CollisionCheckTermination_getNumCollisionChecks(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_getSecondsLeft")]
  public static extern double CollisionCheckTermination_getSecondsLeft(HandleRef jarg1);

  /// <summary>
  /// Both name getters return a raw pointer that the caller has to wrap itself.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_getNamesA")]
  public static extern IntPtr CollisionCheckTermination_getNamesA(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_getNamesB")]
  public static extern IntPtr CollisionCheckTermination_getNamesB(HandleRef jarg1);
}

}
