/*
 * Adds a constructor that creates native JointValues of the given size, owned by the new wrapper.
 * Also adds set, which writes one double at an int index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class JointValues {
  /// <summary>
  /// The size is passed on unchecked, so a negative value reaches the native call as it is.
  /// </summary>
  public JointValues(int size) : this(kkinPINVOKE.new_JointValues__SWIG_F209(size), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void set(int index, double value) {
    kkinPINVOKE.JointValues_set(swigCPtr, index, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
