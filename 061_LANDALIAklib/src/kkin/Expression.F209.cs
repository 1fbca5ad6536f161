/*
 * Evaluates the native expression against the scope's handle and returns the double. If the native
 * call left a pending exception, it throws instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class Expression {
  public double evaluate(LANDALIA.klib.kkin.Scope scope) {
    double ret = kkinPINVOKE.Expression_evaluate(swigCPtr, LANDALIA.klib.kkin.Scope.getCPtr(scope));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
