/*
 * Adds a get to Config that reads the value at index from the native configuration and rethrows
 * any native error afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public partial class Config {
  public double get(uint index) {
    double ret = kplanPINVOKE.Config_get__SWIG_F209(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
