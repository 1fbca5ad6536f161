/*
 * Keeps a native collection of boxes behind AxesBase, created either empty or from lists of
 * centers and half-axes, with boxes added one at a time and read back by index. Like Box, it holds
 * its own pointer alongside the base's upcast pointer and releases both on Dispose. Apart from
 * disposal, every native call rethrows any pending native exception.
 */
namespace LANDALIA.klib.kgeo {
    using System;
    using System.Runtime.InteropServices;
    using LANDALIA.klib.kcore;

    public class BoxSet : AxesBase {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        /// <summary>
        /// The base always owns the upcast pointer; only this class's pointer follows cMemoryOwn.
        /// </summary>
        internal BoxSet(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.BoxSet_SWIGSmartPtrUpcast(cPtr), true)  {
          swigCMemOwnDerived = cMemoryOwn;
          swigCPtr = new HandleRef(this, cPtr);
        }

        
        internal static HandleRef getCPtr(BoxSet obj) {
          return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Releases this pointer before base.Dispose, clearing the flag first so a second call
        /// skips delete_BoxSet.
        /// </summary>
        protected override void Dispose(bool disposing) {
          lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
              if (swigCMemOwnDerived) {
                swigCMemOwnDerived = false;
                kgeoPINVOKE.delete_BoxSet(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            base.Dispose(disposing);
          }
        }

        public BoxSet() : this(kgeoPINVOKE.new_BoxSet__SWIG_0(), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public BoxSet(Vector3s centers, OrthogonalAxesVector halfAxesSet) : this(kgeoPINVOKE.new_BoxSet__SWIG_1(Vector3s.getCPtr(centers), OrthogonalAxesVector.getCPtr(halfAxesSet)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The factory forms return null for a zero native pointer, whereas the constructors make
        /// no such check.
        /// </summary>
        public static BoxSet createRef() {
          IntPtr cPtr = kgeoPINVOKE.BoxSet_createRef__SWIG_0();
          BoxSet ret = (cPtr == IntPtr.Zero) ? null : new BoxSet(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public static BoxSet createRef(Vector3s centers, OrthogonalAxesVector halfAxesSet) {
          IntPtr cPtr = kgeoPINVOKE.BoxSet_createRef__SWIG_1(Vector3s.getCPtr(centers), OrthogonalAxesVector.getCPtr(halfAxesSet));
          BoxSet ret = (cPtr == IntPtr.Zero) ? null : new BoxSet(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public void addBox(Box box) {
          kgeoPINVOKE.BoxSet_addBox(swigCPtr, Box.getCPtr(box));
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The index goes to the native side as given. A zero pointer coming back becomes null;
        /// otherwise the result is wrapped as an owned Box, whose constructor also upcasts it, so
        /// the returned box works as an AxesBase too.
        /// </summary>
        public Box getBox(uint i) {
          IntPtr cPtr = kgeoPINVOKE.BoxSet_getBox(swigCPtr, i);
          Box ret = (cPtr == IntPtr.Zero) ? null : new Box(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

    }

}
