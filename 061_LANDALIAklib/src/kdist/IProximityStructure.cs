namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Interface to proximity structures for distance detection algorithms.</summary>
public class IProximityStructure : IDisposable {
  /// <summary>
  /// Base-typed native pointer; derived wrappers keep their own typed pointer next to it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from the constructor argument; derived wrappers always pass true for this base level.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IProximityStructure(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IProximityStructure obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path; releases only the native object because other managed objects may already be
  /// gone.
  /// </summary>
  ~IProximityStructure() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Derived Dispose overrides run their own release first and then call this one.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IProximityStructure(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>Updates the absolute frame of the root to `absFrame`.</summary>
  /// <param name="absTransform">The transform which defines the absolute frame.</param>
  public virtual void updateAbsValues(LANDALIA.klib.kcore.HMatrix absTransform) {
    // Virtual so that derived wrappers such as InnerSphereTree call their own native update.
    kdistPINVOKE.IProximityStructure_updateAbsValues(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Returns the geometric representation of this object for visualization.</summary>
  /// <param name="color">The color the nodes should get(mostly used for visualization).</param>
  /// <returns>A SphereNode structure which contains all nodes which compose the visualization.</returns>
  public virtual LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.IProximityStructure_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
