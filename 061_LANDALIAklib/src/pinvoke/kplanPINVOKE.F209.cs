/*
 * Declares more exports of the native kplan library as static extern methods, completing the same
 * kplanPINVOKE partial class so both parts compile into one type. Each method forwards straight to
 * its named export and holds no state. Pointers returned as IntPtr are not wrapped or released
 * here.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kplan library that the kLib modules (209) call.</summary>
internal partial class kplanPINVOKE {

  /// <summary>
  /// Unlike Config_get in the other part, this takes a single uint index instead of two. The
  /// EntryPoint string, not the signature, binds it to its own native export.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Config_get__SWIG_F209")]
  public static extern double Config_get__SWIG_F209(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConstraintStateValidator_createRef")]
  public static extern IntPtr ConstraintStateValidator_createRef(HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConstraintStateValidator_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConstraintStateValidator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_ConstraintStateValidator")]
  public static extern void delete_ConstraintStateValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConstraintMotionValidator_createRef")]
  public static extern IntPtr ConstraintMotionValidator_createRef(HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConstraintMotionValidator_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConstraintMotionValidator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_ConstraintMotionValidator")]
  public static extern void delete_ConstraintMotionValidator(HandleRef jarg1);

  /// <summary>
  /// Three HandleRef arguments precede the uint. Swapping any two handles still compiles, so their
  /// order must match the native declaration.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_GeometricOMPLAdapter_createRef")]
  public static extern IntPtr GeometricOMPLAdapter_createRef(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, uint jarg5);

  [DllImport("kplan", EntryPoint="CSharp_kplan_GeometricOMPLAdapter_SWIGSmartPtrUpcast")]
  public static extern IntPtr GeometricOMPLAdapter_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_GeometricOMPLAdapter")]
  public static extern void delete_GeometricOMPLAdapter(HandleRef jarg1);
}

}
