namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>example: factory creating SphereTrees for XyzPointClouds.</summary>
public class IstFactoryPointCloud : IIstFactory {
  /// <summary>
  /// Typed pointer to the point cloud factory; the base holds the upcast pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag for this level; cleared before the native delete.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Base always owns the upcast pointer; this level's ownership follows cMemoryOwn.
  /// </summary>
  internal IstFactoryPointCloud(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.IstFactoryPointCloud_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IstFactoryPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Release order is this level, then base, all under the same lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_IstFactoryPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>Constructor.</summary>
  /// <param name="downsampleResolution">The resolution used for calling the downsampling method. For further information view the documentation of the downsample() method.</param>
  public IstFactoryPointCloud(double downsampleResolution) : this(kdistPINVOKE.new_IstFactoryPointCloud__SWIG_0(downsampleResolution), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Constructor.</summary>
  public IstFactoryPointCloud() : this(kdistPINVOKE.new_IstFactoryPointCloud__SWIG_1(), true) {
    // Without an argument the downsample resolution is a native default.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <param name="downsampleResolution">The resolution used for calling the downsampling method. For further information view the documentation of the downsample() method.</param>
  /// <returns>reference counted version</returns>
  public static IstFactoryPointCloud createRef(double downsampleResolution) {
    // Zero pointer from the native side yields null, not a wrapper.
    IntPtr cPtr = kdistPINVOKE.IstFactoryPointCloud_createRef__SWIG_0(downsampleResolution);
    IstFactoryPointCloud ret = (cPtr == IntPtr.Zero) ? null : new IstFactoryPointCloud(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Create a reference counted version of the class.</summary>
  /// <returns>reference counted version</returns>
  public static IstFactoryPointCloud createRef() {
    IntPtr cPtr = kdistPINVOKE.IstFactoryPointCloud_createRef__SWIG_1();
    IstFactoryPointCloud ret = (cPtr == IntPtr.Zero) ? null : new IstFactoryPointCloud(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Method for creating a proximity structure out of the given geometric node.</summary>
  /// <param name="gNode">The geometric node for which a proximity structure should be created.</param>
  /// <returns>The proximity structure of the geometric node.</returns>
  public override InnerSphereTree createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    // Returned tree is owned by the new wrapper and freed when that wrapper is disposed.
    IntPtr cPtr = kdistPINVOKE.IstFactoryPointCloud_createProximityStructure__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Method for creating an proximity structure of a vector of point clouds.</summary>
  /// <param name="pointClouds">The point clouds.</param>
  /// <param name="absFrame">The absolute frame, the resulting Ist should have.</param>
  /// <returns>The proximity structure which contains the given point clouds.</returns>
  public InnerSphereTree createProximityStructure(LANDALIA.klib.kgeo.XYzPointCloudVector pointClouds, LANDALIA.klib.kcore.HMatrix absFrame) {
    // Every cloud in the vector goes into a single tree whose root frame is absFrame.
    IntPtr cPtr = kdistPINVOKE.IstFactoryPointCloud_createProximityStructure__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.XYzPointCloudVector.getCPtr(pointClouds), LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame));
    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
