/*
 * Exposes a native tree of named components to C#. A topology is built with createRef, either from
 * a root geometric node plus a root name or from an existing root component, and is then edited
 * and queried by component name. Every method passes this object's handle and plain strings to
 * kcomponentPINVOKE. Right after the native call returns, it rethrows any error the native side
 * recorded, so a failed native operation surfaces as a managed exception. Components and vectors
 * it returns are new wrappers built with the ownership flag set. There is no swigRelease here, so
 * C# code cannot hand the native topology to another owner.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

public class ComponentTopology : IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native topology; only the internal constructor sets it.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ComponentTopology(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ComponentTopology obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ComponentTopology() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The flag is cleared before the native delete and the handle is zeroed afterwards, so
    // repeated calls are harmless. Methods called after Dispose pass a zero handle to native code.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcomponentPINVOKE.delete_ComponentTopology(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  public static ComponentTopology createRef(LANDALIA.klib.kgeo.GeometricNode rootNode, string rootComponentName) {
    // A zero pointer from native code yields null instead of a wrapper. A null rootNode is sent as
    // a zero pointer.
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentTopology_createRef__SWIG_0(LANDALIA.klib.kgeo.GeometricNode.getCPtr(rootNode), rootComponentName);
    ComponentTopology ret = (cPtr == global::System.IntPtr.Zero) ? null : new ComponentTopology(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ComponentTopology createRef(Component rootComponent) {
    // Same null and pending-error handling as the overload above, but the root comes from an
    // existing Component wrapper.
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentTopology_createRef__SWIG_1(Component.getCPtr(rootComponent));
    ComponentTopology ret = (cPtr == global::System.IntPtr.Zero) ? null : new ComponentTopology(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addComponent(Component component) {
    kcomponentPINVOKE.ComponentTopology_addComponent(swigCPtr, Component.getCPtr(component));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addComponents(ComponentVector components) {
    // The whole vector crosses to native code in one call, instead of looping over addComponent in
    // C#.
    kcomponentPINVOKE.ComponentTopology_addComponents(swigCPtr, ComponentVector.getCPtr(components));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeComponent(string componentName) {
    kcomponentPINVOKE.ComponentTopology_removeComponent(swigCPtr, componentName);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeComponents(LANDALIA.klib.kgeo.StringVector componentNames) {
    // Names travel as a kgeo StringVector, the same type getAllComponentNames returns, so that
    // result can be passed straight back here.
    kcomponentPINVOKE.ComponentTopology_removeComponents(swigCPtr, LANDALIA.klib.kgeo.StringVector.getCPtr(componentNames));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearComponents() {
    kcomponentPINVOKE.ComponentTopology_clearComponents(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public Component getRootComponent() {
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentTopology_getRootComponent(swigCPtr);
    // Each call builds a fresh wrapper with the ownership flag set, so two calls give two distinct
    // C# objects.
    Component ret = (cPtr == global::System.IntPtr.Zero) ? null : new Component(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasParentComponent(string componentName) {
    bool ret = kcomponentPINVOKE.ComponentTopology_hasParentComponent(swigCPtr, componentName);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Component getParentComponentOf(string componentName) {
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentTopology_getParentComponentOf(swigCPtr, componentName);
    // Returns null when native code hands back a zero pointer; hasParentComponent answers the same
    // question without building a wrapper.
    Component ret = (cPtr == global::System.IntPtr.Zero) ? null : new Component(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasChildComponents(string componentName) {
    bool ret = kcomponentPINVOKE.ComponentTopology_hasChildComponents(swigCPtr, componentName);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ComponentVector getChildComponentsOf(string componentName) {
    // Unlike the single-component getters, this has no zero-pointer check; the result is always
    // wrapped in an owning ComponentVector.
    ComponentVector ret = new ComponentVector(kcomponentPINVOKE.ComponentTopology_getChildComponentsOf(swigCPtr, componentName), true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool containsComponent(string componentName) {
    bool ret = kcomponentPINVOKE.ComponentTopology_containsComponent(swigCPtr, componentName);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Component getComponent(string componentName) {
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentTopology_getComponent(swigCPtr, componentName);
    // Returns null for a zero native pointer; containsComponent tests the name without building a
    // wrapper.
    Component ret = (cPtr == global::System.IntPtr.Zero) ? null : new Component(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ComponentVector getAllComponents() {
    ComponentVector ret = new ComponentVector(kcomponentPINVOKE.ComponentTopology_getAllComponents(swigCPtr), true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.StringVector getAllComponentNames() {
    LANDALIA.klib.kgeo.StringVector ret = new LANDALIA.klib.kgeo.StringVector(kcomponentPINVOKE.ComponentTopology_getAllComponentNames(swigCPtr), true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void renameComponent(string componentName, string newComponentName) {
    // Both names go to native code unchanged, and any rejection it reports is rethrown here after
    // the call.
    kcomponentPINVOKE.ComponentTopology_renameComponent(swigCPtr, componentName, newComponentName);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The lowercase name means this does not override Object.ToString. String interpolation or
  /// ToString() on this object will not call it.
  /// </summary>
  public string toString() {
    string ret = kcomponentPINVOKE.ComponentTopology_toString(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
