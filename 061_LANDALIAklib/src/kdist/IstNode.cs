namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Node of an IstFactory. It stores a Shere and a number of children sphere node indices.</summary>
/// <remarks>This class does only contain the needed wrapper methods and no logic. If you are interested in 
///      the proximity structures by kdist please see InnerSphereTreeNode.</remarks>
public class IstNode : IDisposable {
  /// <summary>
  /// Native node pointer; zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete so the node is freed at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IstNode(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IstNode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IstNode() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Same pattern as the other wrappers: release under lock, then zero the handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IstNode(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>Constructor.</summary>
  /// <param name="maxNumChildren">The maximum number of children which a node can host.</param>
  public IstNode(LANDALIA.klib.kgeo.Sphere sphere, uint maxNumChildren) : this(kdistPINVOKE.new_IstNode__SWIG_0(LANDALIA.klib.kgeo.Sphere.getCPtr(sphere), maxNumChildren), true) {
    // Node capacity is fixed by maxNumChildren when it is built.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Without maxNumChildren the native default capacity applies.
  /// </summary>
  public IstNode(LANDALIA.klib.kgeo.Sphere sphere) : this(kdistPINVOKE.new_IstNode__SWIG_1(LANDALIA.klib.kgeo.Sphere.getCPtr(sphere)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="maxNumChildren">The maximum number of children which a node can host.</param>
  /// <returns>reference counted version</returns>
  public static IstNode createRef(LANDALIA.klib.kgeo.Sphere sphere, uint maxNumChildren) {
    IntPtr cPtr = kdistPINVOKE.IstNode_createRef__SWIG_0(LANDALIA.klib.kgeo.Sphere.getCPtr(sphere), maxNumChildren);
    IstNode ret = (cPtr == IntPtr.Zero) ? null : new IstNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <returns>reference counted version</returns>
  public static IstNode createRef(LANDALIA.klib.kgeo.Sphere sphere) {
    IntPtr cPtr = kdistPINVOKE.IstNode_createRef__SWIG_1(LANDALIA.klib.kgeo.Sphere.getCPtr(sphere));
    IstNode ret = (cPtr == IntPtr.Zero) ? null : new IstNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the sphere.</summary>
  /// <returns>The sphere.</returns>
  public LANDALIA.klib.kgeo.Sphere getSphere() {
    IntPtr cPtr = kdistPINVOKE.IstNode_getSphere(swigCPtr);
    // The sphere wrapper owns whatever the native call returns and frees it on dispose.
    LANDALIA.klib.kgeo.Sphere ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.Sphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the number children.</summary>
  /// <returns>The number children.</returns>
  public uint getNumChildren() {
    uint ret = kdistPINVOKE.IstNode_getNumChildren(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Adds the child index.</summary>
  /// <param name="newChild">The new child index.</param>
  public void addChild(uint newChild) {
    // Stores an index into the owning tree, not a node; pass the value returned by
    // InnerSphereTree.addNode.
    kdistPINVOKE.IstNode_addChild(swigCPtr, newChild);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Gets the child index.</summary>
  /// <param name="i">The child index.</param>
  /// <returns>The child index.</returns>
  public uint getChildIndex(uint i) {
    // i is a position in this node's child list, from 0 to getNumChildren() - 1; the result is a
    // tree index.
    uint ret = kdistPINVOKE.IstNode_getChildIndex(swigCPtr, i);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the children indices.</summary>
  /// <returns>The children indices.</returns>
  public LANDALIA.klib.kcore.IndexVector getChildrenIndices() {
    // Not owned (false): the vector belongs to the node, so don't use it after the node is
    // disposed.
    LANDALIA.klib.kcore.IndexVector ret = new LANDALIA.klib.kcore.IndexVector(kdistPINVOKE.IstNode_getChildrenIndices(swigCPtr), false);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the center.</summary>
  /// <returns>The center.</returns>
  public LANDALIA.klib.kcore.Vector3 getCenter() {
    // Owned copy wrapped with true; it is freed with its own wrapper, apart from the node.
    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.IstNode_getCenter(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the radius.</summary>
  /// <returns>The radius.</returns>
  public double getRadius() {
    double ret = kdistPINVOKE.IstNode_getRadius(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
