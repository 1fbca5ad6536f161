/*
 * Gives the native vector of composite structures a list-like managed face: construction, size,
 * indexing, Add, Clear, RemoveAt and enumeration. Each member makes one native call over the
 * handle and rethrows any exception it left pending. Nothing is cached, so Count and indexing
 * always reflect the native contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

public partial class CompositeKinematicsStructureVector : IEnumerable<CompositeKinematicsStructure> {
  /// <summary>
  /// The new native vector is owned, so disposing this wrapper deletes it.
  /// </summary>
  public CompositeKinematicsStructureVector() : this(kcollisionutilsPINVOKE.new_CompositeKinematicsStructureVector__SWIG_0(), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kcollisionutilsPINVOKE.CompositeKinematicsStructureVector_size(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure getitem(int index) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CompositeKinematicsStructureVector_getitem(swigCPtr, index);
    // Each read builds a fresh owning wrapper, so reading index 0 twice gives two distinct managed
    // objects; a zero pointer becomes null.
    LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Only a getter exists; items change through Add, RemoveAt and Clear.
  /// </summary>
  public LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure x) {
    kcollisionutilsPINVOKE.CompositeKinematicsStructureVector_Add(swigCPtr, LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure.getCPtr(x));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kcollisionutilsPINVOKE.CompositeKinematicsStructureVector_Clear(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Later items shift down one place, so removing index 1 from five entries leaves four, with the
  /// old index 2 now at 1.
  /// </summary>
  public void RemoveAt(int index) {
    kcollisionutilsPINVOKE.CompositeKinematicsStructureVector_RemoveAt(swigCPtr, index);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kcollisionutils.CompositeKinematicsStructure> GetEnumerator() {
    // Bounds are rechecked through Count on each step, so removing items during enumeration
    // shortens the loop and can skip the item that moved into the current index.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
