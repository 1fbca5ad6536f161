/*
 * Wraps a native FindByName object behind the INodeHandler base class. The constructor and both
 * createRef overloads pass either a list of names or a single name to kgeoPINVOKE, and getResult
 * returns the native result as a GeometricNodeVector. After every native call, the code throws any
 * exception that the call left pending.
 */
namespace LANDALIA.klib.kgeo;

using System;
using System.Runtime.InteropServices;

public class FindByName : INodeHandler {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base class receives the pointer produced by FindByName_SWIGSmartPtrUpcast and is always
  /// told it owns it. Only this class's own delete follows cMemoryOwn.
  /// </summary>
  internal FindByName(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.FindByName_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FindByName obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this class's handle before calling base.Dispose, all under one lock. The handle is
  /// zeroed afterwards, so a second call deletes nothing.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_FindByName(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public FindByName(StringVector names) : this(kgeoPINVOKE.new_FindByName(StringVector.getCPtr(names)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FindByName createRef(string name) {
    IntPtr cPtr = kgeoPINVOKE.FindByName_createRef__SWIG_0(name);
    FindByName ret = (cPtr == IntPtr.Zero) ? null : new FindByName(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static FindByName createRef(StringVector names) {
    IntPtr cPtr = kgeoPINVOKE.FindByName_createRef__SWIG_1(StringVector.getCPtr(names));
    FindByName ret = (cPtr == IntPtr.Zero) ? null : new FindByName(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wraps whatever pointer comes back in a new owning vector without checking for zero, so this
  /// never returns null.
  /// </summary>
  public GeometricNodeVector getResult() {
    GeometricNodeVector ret = new GeometricNodeVector(kgeoPINVOKE.FindByName_getResult(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
