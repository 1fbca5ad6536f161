/*
 * Adds setPosLimits, which hands the interval's handle to the native joint. A null interval is
 * sent as a zero pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class Joint {
  public void setPosLimits(LANDALIA.klib.kcore.RealInterval limits) {
    kkinPINVOKE.Joint_setPosLimits(swigCPtr, LANDALIA.klib.kcore.RealInterval.getCPtr(limits));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
