/*
 * Adds defineVariable, which passes a name and the value's handle to the native context. A null
 * value is sent as a zero pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class Context {
  public void defineVariable(string name, LANDALIA.klib.kkin.Value value) {
    kkinPINVOKE.Context_defineVariable(swigCPtr, name, LANDALIA.klib.kkin.Value.getCPtr(value));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
