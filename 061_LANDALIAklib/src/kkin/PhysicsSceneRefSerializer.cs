/*
 * Reads and writes physics scenes to files in text, XML or binary form through static native
 * calls. Each read returns a new owning scene wrapper, or null on a zero pointer. The instance
 * part only manages the lifetime of the native serializer object, including handing its pointer
 * over through swigRelease.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class PhysicsSceneRefSerializer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PhysicsSceneRefSerializer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PhysicsSceneRefSerializer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership of the native object out of the wrapper. It throws if the wrapper does not
  /// own the object. It then clears the flag so the Dispose that follows only zeroes the handle
  /// without deleting, and returns the handle taken beforehand, leaving the caller responsible for
  /// the object. A null argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(PhysicsSceneRefSerializer obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~PhysicsSceneRefSerializer() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Inside the lock, the flag is cleared before the native delete and the handle is zeroed after
  /// it. A repeat call therefore finds a zero handle and returns.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          klib.kkin.kkinPINVOKE.delete_PhysicsSceneRefSerializer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static void serializeToTextFile(PhysicsScene serializee, string filename) {
    klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_serializeToTextFile(PhysicsScene.getCPtr(serializee), filename);
    // If the native write left a pending exception, it is retrieved and thrown here as a managed
    // exception. The same check follows every native call in this class.
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PhysicsScene deserializeFromTextFile(string filename) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_deserializeFromTextFile(filename);
    // The file name is passed as is to the native reader, and a zero result becomes null rather
    // than a scene wrapper.
    PhysicsScene ret = (cPtr == IntPtr.Zero) ? null : new PhysicsScene(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToXmlFile(PhysicsScene serializee, string filename) {
    klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_serializeToXmlFile(PhysicsScene.getCPtr(serializee), filename);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PhysicsScene deserializeFromXmlFile(string filename) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_deserializeFromXmlFile(filename);
    PhysicsScene ret = (cPtr == IntPtr.Zero) ? null : new PhysicsScene(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToBinFile(PhysicsScene serializee, string filename) {
    klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_serializeToBinFile(PhysicsScene.getCPtr(serializee), filename);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PhysicsScene deserializeFromBinFile(string filename) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PhysicsSceneRefSerializer_deserializeFromBinFile(filename);
    PhysicsScene ret = (cPtr == IntPtr.Zero) ? null : new PhysicsScene(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PhysicsSceneRefSerializer() : this(klib.kkin.kkinPINVOKE.new_PhysicsSceneRefSerializer(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
