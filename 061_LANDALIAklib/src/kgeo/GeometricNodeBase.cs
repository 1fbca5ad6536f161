/*
 * Base wrapper holding the native node pointer for tree operations. These cover children, parent,
 * root and leaf queries, adding, attaching and detaching children, collecting subtree or leaf
 * nodes, preorder walks through a PreorderTraversalHandler, and ancestry tests. It implements
 * IDisposable for the derived wrappers, which release their own handles and then call into this
 * class's Dispose. Most operations are virtual, which lets GeometricNode redirect attachChild and
 * detachChild to its own native entry points.
 */
namespace LANDALIA.klib.kgeo;

using System;
using System.Runtime.InteropServices;

public class GeometricNodeBase : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from the constructor and cleared before delete_GeometricNodeBase, so Dispose deletes at
  /// most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal GeometricNodeBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GeometricNodeBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path. Because Dispose(false) is virtual, a derived wrapper's native object is
  /// released here too if Dispose was never called.
  /// </summary>
  ~GeometricNodeBase() {
    Dispose(false);
  }

  /// <summary>
  /// Suppressing finalization after the explicit release stops the finalizer from running the same
  /// release again.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under lock(this). After the first run the handle is zero, so repeated or concurrent calls
  /// do nothing. The disposing flag is not consulted.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_GeometricNodeBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The returned vector is owned by the caller and is built without a null check.
  /// </summary>
  public virtual GeometricNodeVector getChildren() {
    GeometricNodeVector ret = new GeometricNodeVector(kgeoPINVOKE.GeometricNodeBase_getChildren(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint getNumChildren() {
    uint ret = kgeoPINVOKE.GeometricNodeBase_getNumChildren(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when the native side gives a zero pointer. Otherwise it returns a new owning
  /// GeometricNode, so repeated calls give distinct C# objects.
  /// </summary>
  public virtual GeometricNode getParent() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeBase_getParent(swigCPtr);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsRoot() {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsRoot(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual GeometricNode getRoot() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeBase_getRoot(swigCPtr);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsLeaf() {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsLeaf(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// addChild, addChildren and attachChild each reach their own native entry point; this class does
  /// not relate them to one another.
  /// </summary>
  public virtual void addChild(GeometricNode child) {
    kgeoPINVOKE.GeometricNodeBase_addChild(swigCPtr, GeometricNode.getCPtr(child));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void addChildren(GeometricNodeVector children) {
    kgeoPINVOKE.GeometricNodeBase_addChildren(swigCPtr, GeometricNodeVector.getCPtr(children));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void attachChild(GeometricNode child) {
    kgeoPINVOKE.GeometricNodeBase_attachChild(swigCPtr, GeometricNode.getCPtr(child));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual GeometricNode detachChild(GeometricNode child) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeBase_detachChild(swigCPtr, GeometricNode.getCPtr(child));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the detached children in a new caller-owned vector, never null.
  /// </summary>
  public virtual GeometricNodeVector detachChildren() {
    GeometricNodeVector ret = new GeometricNodeVector(kgeoPINVOKE.GeometricNodeBase_detachChildren(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null for a zero pointer, otherwise a new owning wrapper.
  /// </summary>
  public virtual GeometricNode detachFromParent() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeBase_detachFromParent(swigCPtr);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public GeometricNodeVector getSubtreeNodes() {
    GeometricNodeVector ret = new GeometricNodeVector(kgeoPINVOKE.GeometricNodeBase_getSubtreeNodes(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public GeometricNodeVector getLeaveNodes() {
    GeometricNodeVector ret = new GeometricNodeVector(kgeoPINVOKE.GeometricNodeBase_getLeaveNodes(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// handler is passed as its handle; a null handler becomes a zero pointer.
  /// </summary>
  public void preorderTraversal(PreorderTraversalHandler handler) {
    kgeoPINVOKE.GeometricNodeBase_preorderTraversal(swigCPtr, PreorderTraversalHandler.getCPtr(handler));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each of the four ancestry tests forwards node to its own native entry point. It returns the
  /// native bool as is, unless a pending exception is thrown first.
  /// </summary>
  public virtual bool getIsPredecessor(GeometricNode node) {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsPredecessor(swigCPtr, GeometricNode.getCPtr(node));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsPredecessorOrThis(GeometricNode node) {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsPredecessorOrThis(swigCPtr, GeometricNode.getCPtr(node));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsSuccessor(GeometricNode node) {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsSuccessor(swigCPtr, GeometricNode.getCPtr(node));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsSuccessorOrThis(GeometricNode node) {
    bool ret = kgeoPINVOKE.GeometricNodeBase_getIsSuccessorOrThis(swigCPtr, GeometricNode.getCPtr(node));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
