namespace LANDALIA.klib.kgrid {

using System;
using System.Runtime.InteropServices;
using LANDALIA.klib.kcore;
using LANDALIA.klib.kgeo;

/**
 * \brief Signed distance field with fixed voxel length.
 *
 * A DistanceField is defined by two quantities, namely its dimensions in each
 * axis and its voxel length. For each voxel in the DistanceField, an
 * approximation of the Euclidean distance to the closest point of a given
 * point cloud is stored. This number might be negative. In case the point is
 * in the "shadow" of the point cloud.
 * 
 * An example for a DistanceField with (metaphorically) three by five voxels is
 * given in the following picture.
 *
 *    ---------------------
 *    |   |   |   |   |   |
 *    ---------------------
 *    |   |   |   |   |   |
 *    ---------------------
 *    |   |   |   |   |   |
 * ^  ---------------------
 * |  | L |   |   |   |   |
 * |  -------------------- 
 * L = "Voxel Length".
 * 
 *
 * The DistanceField works primarily on unit distances, i.e. the distance
 * between two neighbouring voxels is one. The scaling of the voxel length is
 * stored in the member variable 'unitScaling'. The method getDistance returns
 * the distance of the DistanceField at a given point by multiplying the
 * queried distance value with this scaling. Additionally, squared distance are
 * prefared, since they save the computation of a (expensive) squareroot. The
 * method getSquaredDistance returns the squared distance of a point.
 */
public class DistanceField : IDisposable {

  /// <summary>
  /// Address of the native DistanceField; it becomes IntPtr.Zero once disposed, and every call
  /// after that passes a null native pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper created the native object and must delete it; wrappers built with
  /// false never free the native memory.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Used by the constructors and createRef; cMemoryOwn decides whether Dispose deletes the native
  /// object.
  /// </summary>
  internal DistanceField(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Frees the native field right away; SuppressFinalize stops the finalizer from running a second
  /// time for the same object.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock together with clearing the flag before the delete means the native object is deleted
  /// at most once, even if Dispose and the finalizer race.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock (this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgridPINVOKE.delete_DistanceField(swigCPtr);
        }
        // The handle is cleared even for non-owned wrappers, so a second Dispose finds IntPtr.Zero
        // and does nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Safety net for callers that never call Dispose; without it an owning wrapper leaks its native
  /// field.
  /// </summary>
  ~DistanceField() {
    Dispose(false);
  }

  /// <summary>
  /// A null argument is passed to native code as a zero pointer rather than throwing in managed
  /// code.
  /// </summary>
  internal static HandleRef getCPtr(DistanceField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /**
  * \brief Default constructor.
  *
  * The dimension as well as the voxel length of the DistanceField should be set after construction.
  */
  public DistanceField() : this(kgridPINVOKE.new_DistanceField__SWIG_0(), true) {
      // Native errors are stored as a pending exception during the call and must be rethrown here,
      // or they would be lost silently.
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
  * \brief Convenience constructor for complete initalisation.
  *
  * \param sizeX Number of voxels in x direction.
  * \param sizeY Number of voxels in y direction.
  * \param sizeZ Number of voxels in z direction.
  * \param voxelLength Set voxel length of the DistanceField.
  */
  public DistanceField(uint sizeX, uint sizeY, uint sizeZ, double voxelLength) : this(kgridPINVOKE.new_DistanceField__SWIG_1(sizeX, sizeY, sizeZ, voxelLength), true) {
      // Sizes are counts of voxels per axis; the field spans sizeX * voxelLength along x, so 100
      // voxels of 0.05 cover 5.0 units.
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
  * \brief Convenience constructor for complete initalisation.
  *
  * If the update of the field is based on a scan, the surrounding voxel state can be set at construction.
  *
  * \param sizeX Number of voxels in x direction.
  * \param sizeY Number of voxels in y direction.
  * \param sizeZ Number of voxels in z direction.
  * \param voxelLength Set voxel length of the DistanceField.
  * \param surroundingsState Set the default surrounding state.
  */
  public DistanceField(uint sizeX, uint sizeY, uint sizeZ, double voxelLength, double surroundingsState) : this(kgridPINVOKE.new_DistanceField__SWIG_2(sizeX, sizeY, sizeZ, voxelLength, surroundingsState), true) {
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * By passing the ownership of the DistanceField within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   * 
   * \see DistanceField()
  */
  public static DistanceField createRef() {
    IntPtr temp = kgridPINVOKE.DistanceField_createRef__SWIG_0();
    // A zero pointer from native code gives null instead of a wrapper around an invalid address,
    // so callers must check for null.
    DistanceField ret = (temp == IntPtr.Zero) ? null : new DistanceField(temp, true);
    // The pending exception is checked after the wrapper exists, so a failing call still leaves
    // the wrapper to be collected and deleted.
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * By passing the ownership of the DistanceField within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   * 
   * \see DistanceField(uint16_t, uint16_t, uint16_t, double)
   */
  public static DistanceField createRef(uint sizeX, uint sizeY, uint sizeZ, double voxelLength) {
    IntPtr temp = kgridPINVOKE.DistanceField_createRef__SWIG_1(sizeX, sizeY, sizeZ, voxelLength);
    DistanceField ret = (temp == IntPtr.Zero) ? null : new DistanceField(temp, true);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * By passing the ownership of the DistanceField within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   * 
   * \see DistanceField(uint16_t, uint16_t, uint16_t, double, double)
   */
  public static DistanceField createRef(uint sizeX, uint sizeY, uint sizeZ, double voxelLength, double surroundingsState) {
    IntPtr temp = kgridPINVOKE.DistanceField_createRef__SWIG_2(sizeX, sizeY, sizeZ, voxelLength, surroundingsState);
    DistanceField ret = (temp == IntPtr.Zero) ? null : new DistanceField(temp, true);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * \brief Convenience function for resetting the distance field to the starting configuration.
   *
   * After reset, the distance field contains only infinite values. Infinite is by default set to one, but
   * might be changed.
   */
  public void reset() {
    kgridPINVOKE.DistanceField_reset(swigCPtr);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * \brief Unguarded function for adding a point cloud to the distance field.
   *
   * The point cloud needs to be transformed into the occupancy grid coordinate frame. This is the responsibility
   * of the caller. By default the coordinate frame is located at corner of the starting configuration.
   *
   * \param pointCloud A Point Cloud containing all relevant points.
   */
  public void addPointCloud(IXyzPointCloud pointCloud) {
    // Points must already be in grid coordinates; no transform is applied on the managed side.
    kgridPINVOKE.DistanceField_addPointCloud(swigCPtr, IXyzPointCloud.getCPtr(pointCloud));
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * \brief Returns the distance at a given point.
   *
   * \param point A Vector3 which should be searched for in the distance field.
   * \return The distance at the given point.
   */
  public double getDistance(Vector3 point) {
    // Returns the stored unit distance scaled by the voxel length, so a unit distance of 3 with
    // voxel length 0.1 gives 0.3.
    double ret = kgridPINVOKE.DistanceField_getDistance(swigCPtr, Vector3.getCPtr(point));
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * \brief Returns the squared distance at a given point.
   *
   * \param point A Vector3 which should be searched for in the distance field.
   * \return The squared distance at the given point.
   */
  public double getSquaredDistance(Vector3 point) {
    // Prefer this over squaring getDistance, because it skips the square root.
    double ret = kgridPINVOKE.DistanceField_getSquaredDistance(swigCPtr, Vector3.getCPtr(point));
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * \brief Returns the maximum squared unit distance.
   *
   * \return The maximum squared unit distance.
   */
  public double getMaximumSquaredUnitDistance() {
    double ret = kgridPINVOKE.DistanceField_getMaximumSquaredUnitDistance(swigCPtr);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * \brief Returns the maximum squared distance
   *
   * \return The maximum squared distance.
   */
  public double getMaximumSquaredDistance() {
    double ret = kgridPINVOKE.DistanceField_getMaximumSquaredDistance(swigCPtr);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * \brief Function for adding a point cloud to the distance field.
   *
   * The point cloud needs to be transformed into the occupancy grid coordinate frame. This is the responsibility
   * of the caller. By default the coordinate frame is located at corner of the starting configuration.
   *
   * This function is doing some safety checks before applying the point cloud to the distance field.
   *
   * \param pointCloud A Point Cloud containing all relevant points.
   *
   * \see addPointCloud()
   */
  public void update(IXyzPointCloud pointCloud) {
    kgridPINVOKE.DistanceField_update__SWIG_0(swigCPtr, IXyzPointCloud.getCPtr(pointCloud));
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * \brief Swaps the buffer and itself.
   *
   * This function swaps the current DistanceField with its buffer.
   *
   * \see update()
   */
  public void update() {
    // Unlike update(pointCloud), this overload takes no points and only exchanges the field with
    // its buffer.
    kgridPINVOKE.DistanceField_update__SWIG_1(swigCPtr);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * \brief Value in case a voxel is considered infinite.
   *
   * Any value larger is considered to be occupied.
   */
  public double infinite {
    get {
      double ret = kgridPINVOKE.DistanceField_infinite_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /**
   * \brief Value in case a voxel is considered occupied.
   *
   * Any value smaller is considered to be free of any collision possibility.
   */
  public double occupied {
    get {
      double ret = kgridPINVOKE.DistanceField_occupied_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  /**
   * The squared voxel length
   */
  public double squaredVoxelLength {
    // With voxel length 0.1 this is 0.01; it scales squared unit distances to squared real
    // distances.
    get {
      double ret = kgridPINVOKE.DistanceField_squaredVoxelLength_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
}
