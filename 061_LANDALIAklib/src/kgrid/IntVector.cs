namespace LANDALIA.klib.kgrid {
using System;
using System.Runtime.InteropServices;

public class IntVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// Shares the ownership rule of DistanceField: only wrappers built with cMemoryOwn true delete
  /// the native vector.
  /// </summary>
  internal IntVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing the flag under the lock before the delete keeps the native vector from being freed
  /// twice.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock (this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgridPINVOKE.delete_IntVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  ~IntVector() {
    Dispose(false);
  }

  internal static HandleRef getCPtr(IntVector obj) {
    // Null maps to a zero pointer, so passing null to the copy constructor or createCopy hands
    // native code a null source.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /*
   * Default constructor
   */
  public IntVector() : this(kgridPINVOKE.new_IntVector__SWIG_0(), true) {
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
  * Convenience constructor for correctly initializing member variables
  *
  * \param x
  *   Component in x-axis direction.
  * \param y
  *   Component in y-axis direction.
  * \param z
  *   Component in z-axis direction.
  */
  public IntVector(int x, int y, int z) : this(kgridPINVOKE.new_IntVector__SWIG_1(x, y, z), true) {
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /*
   * Copy constructor
   *
   * \param rhs
   *  Right handd side of assignment operator.
   */
  public IntVector(IntVector rhs) : this(kgridPINVOKE.new_IntVector__SWIG_2(IntVector.getCPtr(rhs)), true) {
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * By passing the ownership of the IntVector within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   *
   * \see IntVector()
  */
  public static IntVector createRef() {
    IntPtr temp = kgridPINVOKE.IntVector_createRef__SWIG_0();
    // A zero pointer yields null, so the result of createRef must be checked before use.
    IntVector ret = (temp == IntPtr.Zero) ? null : new IntVector(temp, true);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * By passing the ownership of the Vector within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   *
   * \see IntVector(int, int, int)
   */
  public static IntVector createRef(int x, int y, int z) {
    IntPtr temp = kgridPINVOKE.IntVector_createRef__SWIG_1(x, y, z);
    IntVector ret = (temp == IntPtr.Zero) ? null : new IntVector(temp, true);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * By passing the ownership of the Vector within this functor to the callee of this call,
   * this extra functionality allows to reduce the amount of copy actions to a minimum.
   *
   * \see IntVector(const IntVector &rhs)
   */
  public static IntVector createCopy(IntVector rhs) {
    IntPtr temp = kgridPINVOKE.IntVector_createCopy(IntVector.getCPtr(rhs));
    // The copy is owned by the new wrapper and is freed on its Dispose, apart from the lifetime of
    // rhs.
    IntVector ret = (temp == IntPtr.Zero) ? null : new IntVector(temp, true);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /**
   * Component in x-axis direction.
   */
  public int x {
    set {
      // Each component is read and written straight in native memory, so there is no managed cache
      // to keep in step.
      kgridPINVOKE.IntVector_x_set(swigCPtr, value);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = kgridPINVOKE.IntVector_x_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /**
   * Component in y-axis direction.
   */
  public int y {
    set {
      kgridPINVOKE.IntVector_y_set(swigCPtr, value);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = kgridPINVOKE.IntVector_y_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /**
   * Component in z-axis direction.
   */
  public int z {
    set {
      kgridPINVOKE.IntVector_z_set(swigCPtr, value);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = kgridPINVOKE.IntVector_z_get(swigCPtr);
      if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}
}
