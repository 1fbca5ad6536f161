/*
 * Wraps a native collection of lines with a shared width, derived from MeshBase like Line. A set
 * can be created empty, with just a width, or from a vertex list plus an index list, either by a
 * constructor or by the createRef factories. The factories return null when the native side gives
 * back a zero pointer. Lines are read by index, appended with addLine, or all removed at once with
 * clear. Every native call is followed by a check that rethrows any exception kgeoPINVOKE left
 * pending. Dispose frees the line-set handle before the base releases its upcast handle.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class LineSet : MeshBase {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Same split as Line: the base always owns the upcast handle, and cMemoryOwn governs only the
  /// line-set handle.
  /// </summary>
  internal LineSet(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.LineSet_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LineSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the flag before delete_LineSet keeps a repeated Dispose from deleting the native set
  /// twice.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_LineSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The pending-exception check runs after the chained constructor, so the wrapper already exists
  /// when an error is thrown.
  /// </summary>
  public LineSet() : this(kgeoPINVOKE.new_LineSet__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public LineSet(double lineWidth) : this(kgeoPINVOKE.new_LineSet__SWIG_1(lineWidth), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public LineSet(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices, double lineWidth) : this(kgeoPINVOKE.new_LineSet__SWIG_2(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices), lineWidth), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static LineSet createRef(double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.LineSet_createRef__SWIG_0(lineWidth);
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static LineSet createRef() {
    IntPtr cPtr = kgeoPINVOKE.LineSet_createRef__SWIG_1();
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static LineSet createRef(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.LineSet_createRef__SWIG_2(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices), lineWidth);
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static LineSet createRef(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices) {
    IntPtr cPtr = kgeoPINVOKE.LineSet_createRef__SWIG_3(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices));
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The count is returned as an unsigned integer, the same type getLine takes as its index.
  /// </summary>
  public uint getSize() {
    uint ret = kgeoPINVOKE.LineSet_getSize(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// i is not range-checked on this side. The result is an owning Line wrapper, or null when the
  /// native call returns a zero pointer.
  /// </summary>
  public Line getLine(uint i) {
    IntPtr cPtr = kgeoPINVOKE.LineSet_getLine(swigCPtr, i);
    Line ret = (cPtr == IntPtr.Zero) ? null : new Line(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getLineWidth() {
    double ret = kgeoPINVOKE.LineSet_getLineWidth(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addLine(Line line) {
    // A null line is passed as a zero handle.
    kgeoPINVOKE.LineSet_addLine(swigCPtr, Line.getCPtr(line));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    kgeoPINVOKE.LineSet_clear(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
