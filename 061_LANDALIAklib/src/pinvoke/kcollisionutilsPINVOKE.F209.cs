/*
 * Declares native kcollisionutils entry points for three jobs: building and editing a vector of
 * composite kinematics structures, creating a collision check list vector, and creating or
 * deleting composite kinematics structures and a collision check termination object. Each extern
 * names its exported symbol in EntryPoint, so the C# method name may differ from the native one.
 * The runtime resolves the library name by its usual platform rules.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kcollisionutils library that the kLib modules (209) call.</summary>
internal partial class kcollisionutilsPINVOKE {

  /// <summary>
  /// Objects come back as IntPtr, which the caller wraps and decides whether to own; sizes and
  /// indices cross as 32-bit int.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_CompositeKinematicsStructureVector__SWIG_0")]
  public static extern IntPtr new_CompositeKinematicsStructureVector__SWIG_0();

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructureVector_size")]
  public static extern int CompositeKinematicsStructureVector_size(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructureVector_getitem")]
  public static extern IntPtr CompositeKinematicsStructureVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructureVector_Add")]
  public static extern void CompositeKinematicsStructureVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructureVector_Clear")]
  public static extern void CompositeKinematicsStructureVector_Clear(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructureVector_RemoveAt")]
  public static extern void CompositeKinematicsStructureVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_CollisionCheckListVector__SWIG_F209")]
  public static extern IntPtr new_CollisionCheckListVector__SWIG_F209();

  /// <summary>
  /// Arguments go by position: an int, three bools, two doubles, then a handle. With no MarshalAs
  /// given, the bools use the default 4-byte BOOL marshaling.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckTermination_createRef__SWIG_F209")]
  public static extern IntPtr CollisionCheckTermination_createRef__SWIG_F209(int jarg2, bool jarg3, bool jarg4, double jarg5, double jarg6, bool jarg7, HandleRef jarg8);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CompositeKinematicsStructure_createRef")]
  public static extern IntPtr CompositeKinematicsStructure_createRef(HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CompositeKinematicsStructure")]
  public static extern void delete_CompositeKinematicsStructure(HandleRef jarg1);
}

}
