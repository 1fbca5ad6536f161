namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>InnerSphereTree represents a Sphere Tree which can be used as proximity structure. </summary>
public class InnerSphereTree : IProximityStructure {
  /// <summary>
  /// Native pointer seen as InnerSphereTree; the base class holds its own upcast pointer to the
  /// same object.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object; cleared before the delete so a
  /// second Dispose cannot free it twice.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives ownership of the upcast pointer, and this wrapper's own ownership
  /// follows cMemoryOwn.
  /// </summary>
  internal InnerSphereTree(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.InnerSphereTree_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so passing null hands the native side a null pointer and
  /// doesn't throw here.
  /// </summary>
  internal static HandleRef getCPtr(InnerSphereTree obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this level first and then the base level, all under one lock so a finalizer and an
  /// explicit Dispose cannot interleave.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_InnerSphereTree(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls do nothing at this level.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when this level held no handle, so the base pointer is still released.
      base.Dispose(disposing);
    }
  }

  /// <summary>Constructor.</summary>
  /// <param name="absFrame">The absolute frame.</param>
  public InnerSphereTree(LANDALIA.klib.kcore.HMatrix absFrame) : this(kdistPINVOKE.new_InnerSphereTree(LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame)), true) {
    // Native errors are queued during the call and only raised here, after the wrapper already
    // exists.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="absFrame">The absolute frame.</param>
  /// <returns>reference counted version</returns>
  public static InnerSphereTree createRef(LANDALIA.klib.kcore.HMatrix absFrame) {
    IntPtr cPtr = kdistPINVOKE.InnerSphereTree_createRef(LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame));
    // A zero pointer from the native side yields null and not a wrapper around nothing.
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the index of the root.</summary>
  /// <returns>The root index.</returns>
  public uint getRootIndex() {
    uint ret = kdistPINVOKE.InnerSphereTree_getRootIndex(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the node at given index.</summary>
  /// <param name="index">requested index.</param>
  /// <returns>node.</returns>
  public IstNode getNodeAtIndex(uint index) {
    IntPtr cPtr = kdistPINVOKE.InnerSphereTree_getNodeAtIndex(swigCPtr, index);
    // The returned node wrapper takes ownership of what the native call hands back and deletes it
    // on dispose.
    IstNode ret = (cPtr == IntPtr.Zero) ? null : new IstNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Adds a node.</summary>
  /// <param name="node">The node.</param>
  /// <returns>index where node is stored.</returns>
  public uint addNode(IstNode node) {
    uint ret = kdistPINVOKE.InnerSphereTree_addNode(swigCPtr, IstNode.getCPtr(node));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the absolute transform.</summary>
  /// <returns>The absolute transform.</returns>
  public LANDALIA.klib.kcore.HMatrix getAbsTransform() {
    // Never null: the returned matrix is always wrapped and owned by the caller, even if the
    // native pointer is zero.
    LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kdistPINVOKE.InnerSphereTree_getAbsTransform(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the maximum depth computed from given node.</summary>
  /// <param name="index">Node index.</param>
  /// <returns>maximum depth relative to parent.</returns>
  public uint getMaxDepthFromNode(uint index) {
    uint ret = kdistPINVOKE.InnerSphereTree_getMaxDepthFromNode(swigCPtr, index);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Update abs values.</summary>
  /// <param name="absFrame">The absolute frame.</param>
  public override void updateAbsValues(LANDALIA.klib.kcore.HMatrix absFrame) {
    kdistPINVOKE.InnerSphereTree_updateAbsValues(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Gets the visual representation.</summary>
  /// <param name="color">The desired color.</param>
  /// <returns>The visual representation.</returns>
  public override LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.InnerSphereTree_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
