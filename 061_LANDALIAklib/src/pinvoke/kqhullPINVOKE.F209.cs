namespace LANDALIA.klib.kqhull {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kqhull library that the kLib modules (209) call.</summary>
internal partial class kqhullPINVOKE {

  [DllImport("kqhull", EntryPoint="CSharp_kqhull_ConvexHull_createRef")]
  public static extern IntPtr ConvexHull_createRef();

  [DllImport("kqhull", EntryPoint="CSharp_kqhull_delete_ConvexHull")]
  public static extern void delete_ConvexHull(HandleRef jarg1);
}

}
