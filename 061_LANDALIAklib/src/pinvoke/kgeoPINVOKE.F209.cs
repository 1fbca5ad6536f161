/*
 * Adds RigidBody, TriangleSet and three container entry points to the partial kgeoPINVOKE class,
 * using the same conventions as its main part. HandleRef arguments keep the managed wrappers
 * reachable during each call, and IntPtr results are raw native pointers that the caller wraps.
 * GeometricNodeVector, RigidBodyVector and GeometricNodeSet share one small list interface: size,
 * getitem, Add, Clear and RemoveAt, all with int counts and indices.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kgeo library that the kLib modules (209) call.</summary>
internal partial class kgeoPINVOKE {

  /// <summary>
  /// Three overloads are selected by suffix, taking two, three or seven handles. Since HandleRef is
  /// untyped, the order of the handles is checked only by position on the native side.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_createRef__SWIG_F209_0")]
  public static extern IntPtr RigidBody_createRef__SWIG_F209_0(HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_createRef__SWIG_F209_1")]
  public static extern IntPtr RigidBody_createRef__SWIG_F209_1(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_createRef__SWIG_F209_2")]
  public static extern IntPtr RigidBody_createRef__SWIG_F209_2(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, HandleRef jarg6, HandleRef jarg7, HandleRef jarg8);

  /// <summary>
  /// Both getters take only the body's handle and return native pointers, which must be wrapped
  /// before their contents can be read.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_getLines")]
  public static extern IntPtr RigidBody_getLines(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_getTriangles")]
  public static extern IntPtr RigidBody_getTriangles(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_TriangleSet_createRef__SWIG_F209")]
  public static extern IntPtr TriangleSet_createRef__SWIG_F209(HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// GeometricNodeVector is constructed here and released by delete_GeometricNodeVector in the main
  /// file of this class.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_GeometricNodeVector__SWIG_0")]
  public static extern IntPtr new_GeometricNodeVector__SWIG_0();

  /// <summary>
  /// size and getitem use int, unlike the uint sizes of the OrthogonalAxesVector family, so a count
  /// arrives signed and needs no conversion before it is used with getitem.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeVector_size")]
  public static extern int GeometricNodeVector_size(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeVector_getitem")]
  public static extern IntPtr GeometricNodeVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeVector_Add")]
  public static extern void GeometricNodeVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeVector_Clear")]
  public static extern void GeometricNodeVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeVector_RemoveAt")]
  public static extern void GeometricNodeVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_RigidBodyVector__SWIG_0")]
  public static extern IntPtr new_RigidBodyVector__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBodyVector_size")]
  public static extern int RigidBodyVector_size(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBodyVector_getitem")]
  public static extern IntPtr RigidBodyVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBodyVector_Add")]
  public static extern void RigidBodyVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBodyVector_Clear")]
  public static extern void RigidBodyVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBodyVector_RemoveAt")]
  public static extern void RigidBodyVector_RemoveAt(HandleRef jarg1, int jarg2);

  /// <summary>
  /// GeometricNodeSet uses the same five list calls, all keyed by the handle of an existing set.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSet_size")]
  public static extern int GeometricNodeSet_size(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSet_getitem")]
  public static extern IntPtr GeometricNodeSet_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSet_Add")]
  public static extern void GeometricNodeSet_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSet_Clear")]
  public static extern void GeometricNodeSet_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSet_RemoveAt")]
  public static extern void GeometricNodeSet_RemoveAt(HandleRef jarg1, int jarg2);
}

}
