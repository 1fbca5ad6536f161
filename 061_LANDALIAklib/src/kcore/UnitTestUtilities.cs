/*
 * Exposes a set of static calls into kcorePINVOKE, each of which forwards its arguments, then
 * checks kcorePINVOKE.SWIGPendingException and rethrows any pending exception before returning the
 * result. An instance only holds a native pointer and an ownership flag, and Dispose or the
 * finalizer deletes the native object once, and only while the wrapper owns it.
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;

public class UnitTestUtilities : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal UnitTestUtilities(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // HandleRef pairs the pointer with this wrapper, so the wrapper stays reachable while a native
    // call is using the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UnitTestUtilities obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UnitTestUtilities() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock makes Dispose calls run one at a time. The owner flag is cleared before
    // delete_UnitTestUtilities, so a second call finds a zero handle and deletes nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcorePINVOKE.delete_UnitTestUtilities(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static double readUserInputValue(String valueName) {
    double ret = kcorePINVOKE.UnitTestUtilities_readUserInputValue(valueName);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PairAxisValue readUserInputAxisValuePair() {
    // The returned pointer is wrapped with ownership true, so the caller's PairAxisValue is
    // responsible for releasing the native pair.
    PairAxisValue ret = new PairAxisValue(kcorePINVOKE.UnitTestUtilities_readUserInputAxisValuePair(), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool haveYouSeen(String str) {
    bool ret = kcorePINVOKE.UnitTestUtilities_haveYouSeen(str);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool getYesOrNo(String str) {
    bool ret = kcorePINVOKE.UnitTestUtilities_getYesOrNo(str);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static HMatrix getTransformation(double translationStep, double rotationStep, ref bool escape) {
    // escape is passed by reference, so after the call it holds whatever the native side wrote.
    // The HMatrix wrapper owns the returned pointer.
    HMatrix ret = new HMatrix(kcorePINVOKE.UnitTestUtilities_getTransformation(translationStep, rotationStep, ref escape), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public UnitTestUtilities() : this(kcorePINVOKE.new_UnitTestUtilities(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
