/*
 * Adds TriangleSet vertex and index getters, two RigidBody mutators and the StringVector count to
 * the partial kgeoPINVOKE class.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kgeo library that the kLib modules (209) call.</summary>
internal partial class kgeoPINVOKE {

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_TriangleSet_getVertices")]
  public static extern IntPtr TriangleSet_getVertices(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_TriangleSet_getVertexIndices")]
  public static extern IntPtr TriangleSet_getVertexIndices(HandleRef jarg1);

  /// <summary>
  /// blowGeometry takes the body handle and one double and returns void, so it changes the body's
  /// native geometry in place.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_blowGeometry")]
  public static extern void RigidBody_blowGeometry(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_RigidBody_setCenter")]
  public static extern void RigidBody_setCenter(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_StringVector_size")]
  public static extern int StringVector_size(HandleRef jarg1);
}

}
