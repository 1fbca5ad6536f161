/*
 * Reports the element count of a native StringVector, throwing any error the native side left
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class StringVector {
  public int size() {
    int ret = kgeoPINVOKE.StringVector_size(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
}

}
