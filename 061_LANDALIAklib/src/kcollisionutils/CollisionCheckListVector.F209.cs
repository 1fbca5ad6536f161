/*
 * Adds the parameterless constructor, which creates an empty native vector owned by this wrapper
 * and rethrows any pending native error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

public partial class CollisionCheckListVector {
  public CollisionCheckListVector() : this(kcollisionutilsPINVOKE.new_CollisionCheckListVector__SWIG_F209(), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
