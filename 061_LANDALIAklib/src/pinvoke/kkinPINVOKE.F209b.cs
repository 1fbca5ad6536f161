/*
 * Declares five more entry points into the native kkin library on the shared partial class. The
 * first three each take a wrapper handle and, for defining a variable, a name string. The last two
 * read a joint-values object by count and by index, and take two handles for setting position
 * limits.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kkin library that the kLib modules (209) call.</summary>
internal partial class kkinPINVOKE {

  [DllImport("kkin", EntryPoint="CSharp_kkin_Context_defineVariable")]
  public static extern void Context_defineVariable(HandleRef jarg1, string jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructure_getJointValues")]
  public static extern IntPtr KinematicsStructure_getJointValues(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointValues_getSize")]
  public static extern uint JointValues_getSize(HandleRef jarg1);

  /// <summary>
  /// The index parameter is unsigned, so a negative C# int must be cast to uint, and it wraps when
  /// cast; for example, -1 becomes 4294967295.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_JointValues_get__SWIG_F209b")]
  public static extern double JointValues_get__SWIG_F209b(HandleRef jarg1, uint jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_setPosLimits")]
  public static extern void Joint_setPosLimits(HandleRef jarg1, HandleRef jarg2);
}

}
