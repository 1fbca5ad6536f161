/*
 * Adds reads: getSize returns the native count as uint, and get returns one value by uint index.
 * set takes an int index, so indexes from one side need a cast to use on the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class JointValues {
  public uint getSize() {
    uint ret = kkinPINVOKE.JointValues_getSize(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public double get(uint index) {
    double ret = kkinPINVOKE.JointValues_get__SWIG_F209b(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
