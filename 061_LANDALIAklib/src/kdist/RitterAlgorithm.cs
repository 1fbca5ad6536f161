/*
 * Exposes a native bounding-sphere builder. Its static buildSphere passes a list of points and an
 * absolute HMatrix transform to native code and returns the BoundingSphere it builds. Instances
 * own a native object and use the same lock-guarded, delete-once disposal, but only the
 * constructor and disposal act on an instance here.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class RitterAlgorithm : IDisposable {
	  private HandleRef swigCPtr;
	  private bool swigCMemOwnBase;

	  internal RitterAlgorithm(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwnBase = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  internal static HandleRef getCPtr(RitterAlgorithm obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  ~RitterAlgorithm() {
	    Dispose(false);
	  }

	  public void Dispose() {
	    Dispose(true);
	    GC.SuppressFinalize(this);
	  }

	  protected virtual void Dispose(bool disposing) {
	    lock(this) {
	      if (swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwnBase) {
	          swigCMemOwnBase = false;
	          kdistPINVOKE.delete_RitterAlgorithm(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	    }
	  }

	  public static BoundingSphere buildSphere(LANDALIA.klib.kcore.Vector3s points, LANDALIA.klib.kcore.HMatrix absTransform) {
	    IntPtr cPtr = kdistPINVOKE.RitterAlgorithm_buildSphere(LANDALIA.klib.kcore.Vector3s.getCPtr(points), LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform));
	    // Null when native code returns no sphere; otherwise the caller gets an owning
	    // BoundingSphere and should dispose it.
	    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  /// <summary>
	  /// Ownership true, so disposing this instance deletes the native object.
	  /// </summary>
	  public RitterAlgorithm() : this(kdistPINVOKE.new_RitterAlgorithm(), true) {
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	}

}
