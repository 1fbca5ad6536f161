namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Factory class to create specific proximity structures. It supports XYzPtSet's.</summary>
public class IstFactoryMesh : IIstFactory {
  /// <summary>
  /// Typed pointer to the mesh factory; the IIstFactory base keeps the upcast pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete so disposing twice frees only once.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Base always owns the upcast pointer; this level owns the typed pointer only when cMemoryOwn is
  /// true.
  /// </summary>
  internal IstFactoryMesh(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.IstFactoryMesh_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IstFactoryMesh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees the typed pointer, then always calls the base release, all inside one lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_IstFactoryMesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>Constructor.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  /// <param name="samplePointResolution">The samplePointResolution.</param>
  /// <param name="minSphereRadius">The minimum radius for each sphere.</param>
  public IstFactoryMesh(double defaultVoxelSize, double samplePointResolution, double minSphereRadius) : this(kdistPINVOKE.new_IstFactoryMesh__SWIG_0(defaultVoxelSize, samplePointResolution, minSphereRadius), true) {
    // Errors raised while constructing natively surface here as managed exceptions after the
    // wrapper exists.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Constructor.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  /// <param name="samplePointResolution">The samplePointResolution.</param>
  public IstFactoryMesh(double defaultVoxelSize, double samplePointResolution) : this(kdistPINVOKE.new_IstFactoryMesh__SWIG_1(defaultVoxelSize, samplePointResolution), true) {
    // Without minSphereRadius the native default applies; that value is not visible from this
    // side.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Constructor.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  public IstFactoryMesh(double defaultVoxelSize) : this(kdistPINVOKE.new_IstFactoryMesh__SWIG_2(defaultVoxelSize), true) {
    // Only the voxel size is set; the other two parameters take native defaults.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  /// <param name="samplePointResolution">The samplePointResolution.</param>
  /// <param name="minSphereRadius">The minimum radius for each sphere.</param>
  /// <returns>reference counted version</returns>
  public static IstFactoryMesh createRef(double defaultVoxelSize, double samplePointResolution, double minSphereRadius) {
    // Overloads map to numbered native entry points by argument count, so parameter order must
    // match exactly.
    IntPtr cPtr = kdistPINVOKE.IstFactoryMesh_createRef__SWIG_0(defaultVoxelSize, samplePointResolution, minSphereRadius);
    // Zero pointer yields null; otherwise the new wrapper owns the returned object.
    IstFactoryMesh ret = (cPtr == IntPtr.Zero) ? null : new IstFactoryMesh(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  /// <param name="samplePointResolution">The samplePointResolution.</param>
  /// <returns>reference counted version</returns>
  public static IstFactoryMesh createRef(double defaultVoxelSize, double samplePointResolution) {
    IntPtr cPtr = kdistPINVOKE.IstFactoryMesh_createRef__SWIG_1(defaultVoxelSize, samplePointResolution);
    IstFactoryMesh ret = (cPtr == IntPtr.Zero) ? null : new IstFactoryMesh(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="defaultVoxelSize">The voxel size for each sphere in the resulting SphereSet.</param>
  /// <returns>reference counted version</returns>
  public static IstFactoryMesh createRef(double defaultVoxelSize) {
    IntPtr cPtr = kdistPINVOKE.IstFactoryMesh_createRef__SWIG_2(defaultVoxelSize);
    IstFactoryMesh ret = (cPtr == IntPtr.Zero) ? null : new IstFactoryMesh(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Method for creating a proximity structure out of the given geometric node.</summary>
  /// <param name="gNode">The geometric node for which a proximity structure should be created.</param>
  /// <returns>The proximity structure of the geometric node.</returns>
  /// <remarks>Use the given geometry to create a proximity structure. Therefore the locator
  ///      number of the geometric node is considered. Please note that the proximity structure manager
  ///      only stores reference pointer to the structure, when asked with clean argument equals to true,
  ///      therefore do not delete the created proximity structure.
  ///      These will be deleted if the manager which manages this structure gets deleted.</remarks>
  public override InnerSphereTree createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    // Wrapper takes ownership of the tree, yet the remarks say a manager may also hold it, so
    // disposing it may clash with that manager.
    IntPtr cPtr = kdistPINVOKE.IstFactoryMesh_createProximityStructure__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Method for creating an proximity structure of a vector of rigid bodies.</summary>
  /// <param name="rigidBodies">The rigid bodies(may only contain XYzPtSet's!).</param>
  /// <param name="absFrame">The absolute frame, the resulting Ist should have.</param>
  /// <returns>The proximity structure which contains the given rigid bodies.</returns>
  public InnerSphereTree createProximityStructure(LANDALIA.klib.kgeo.RigidBodyVector rigidBodies, LANDALIA.klib.kcore.HMatrix absFrame) {
    // Rigid bodies may only hold XYzPtSet's; the result's root gets absFrame as its absolute
    // frame.
    IntPtr cPtr = kdistPINVOKE.IstFactoryMesh_createProximityStructure__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.RigidBodyVector.getCPtr(rigidBodies), LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame));
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills ist from geoSpheres with at most maxNumChildren children per node; the returned index is
  /// passed back unchanged from the native call.
  /// </summary>
  public static uint buildHierarchyRecursively(LANDALIA.klib.kgeo.SphereSet geoSpheres, InnerSphereTree ist, uint maxNumChildren, bool useRadius) {
    uint ret = kdistPINVOKE.IstFactoryMesh_buildHierarchyRecursively__SWIG_0(LANDALIA.klib.kgeo.SphereSet.getCPtr(geoSpheres), InnerSphereTree.getCPtr(ist), maxNumChildren, useRadius);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as above with useRadius left to the native default.
  /// </summary>
  public static uint buildHierarchyRecursively(LANDALIA.klib.kgeo.SphereSet geoSpheres, InnerSphereTree ist, uint maxNumChildren) {
    uint ret = kdistPINVOKE.IstFactoryMesh_buildHierarchyRecursively__SWIG_1(LANDALIA.klib.kgeo.SphereSet.getCPtr(geoSpheres), InnerSphereTree.getCPtr(ist), maxNumChildren);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as above with maxNumChildren and useRadius left to native defaults.
  /// </summary>
  public static uint buildHierarchyRecursively(LANDALIA.klib.kgeo.SphereSet geoSpheres, InnerSphereTree ist) {
    uint ret = kdistPINVOKE.IstFactoryMesh_buildHierarchyRecursively__SWIG_2(LANDALIA.klib.kgeo.SphereSet.getCPtr(geoSpheres), InnerSphereTree.getCPtr(ist));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
