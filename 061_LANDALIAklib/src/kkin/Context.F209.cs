/*
 * Adds a static factory that asks the native library for a new context. It wraps the pointer as an
 * owner, or returns null when the pointer is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class Context {
  public static LANDALIA.klib.kkin.Context createRef() {
    IntPtr cPtr = kkinPINVOKE.Context_createRef__SWIG_F209();
    LANDALIA.klib.kkin.Context ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.Context(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
