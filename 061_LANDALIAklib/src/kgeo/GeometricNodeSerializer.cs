/*
 * Static helpers that write a GeometricNode to a text, XML or binary file and read one back, each
 * pair calling matching kgeoPINVOKE entry points. Reads return a new owning GeometricNode, or null
 * when the native call gives a zero pointer. Any exception recorded by the native call is thrown
 * right after it. Instances also hold a native pointer, with owned-handle disposal and a
 * swigRelease that hands ownership away.
 */
namespace LANDALIA.klib.kgeo;

using System;
using System.Runtime.InteropServices;

public class GeometricNodeSerializer : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, unlike the flags in the node wrappers, so subclasses can read or change it.
  /// swigRelease clears it to give the pointer away.
  /// </summary>
  protected bool swigCMemOwn;

  internal GeometricNodeSerializer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GeometricNodeSerializer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Captures the handle before Dispose zeroes it, and clears swigCMemOwn first so Dispose drops
  /// the handle without deleting. The caller then manages the returned pointer. Throws
  /// ApplicationException when this wrapper does not own its memory, and returns a zero handle for
  /// null.
  /// </summary>
  internal static HandleRef swigRelease(GeometricNodeSerializer obj) {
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

  ~GeometricNodeSerializer() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_GeometricNodeSerializer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// serializee is sent as its handle; a null node becomes a zero pointer for the native writer.
  /// </summary>
  public static void serializeToTextFile(GeometricNode serializee, string filename) {
    kgeoPINVOKE.GeometricNodeSerializer_serializeToTextFile(GeometricNode.getCPtr(serializee), filename);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper owns the read node. A failed read gives null only if the native side
  /// returns a zero pointer; otherwise any pending exception is thrown.
  /// </summary>
  public static GeometricNode deserializeFromTextFile(string filename) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeSerializer_deserializeFromTextFile(filename);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToXmlFile(GeometricNode serializee, string filename) {
    kgeoPINVOKE.GeometricNodeSerializer_serializeToXmlFile(GeometricNode.getCPtr(serializee), filename);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static GeometricNode deserializeFromXmlFile(string filename) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeSerializer_deserializeFromXmlFile(filename);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToBinFile(GeometricNode serializee, string filename) {
    kgeoPINVOKE.GeometricNodeSerializer_serializeToBinFile(GeometricNode.getCPtr(serializee), filename);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static GeometricNode deserializeFromBinFile(string filename) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeSerializer_deserializeFromBinFile(filename);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The static methods need no instance; this constructor only creates an owned native serializer
  /// object.
  /// </summary>
  public GeometricNodeSerializer() : this(kgeoPINVOKE.new_GeometricNodeSerializer(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
}
