/*
 * Represents a box as a native object reached through kgeoPINVOKE, exposed both through AxesBase
 * and through its own pointer. It can be built from a center with half-axes, a frame with an
 * extent, a point set, or another box. The constructors and the createRef and createCopy factories
 * take the same inputs, but only the factories return null when the native side hands back a zero
 * pointer. Accessors return the center, extent, corners, surface, half-axes and frame as new
 * owning wrappers, and apart from disposal every call rethrows any pending native exception.
 */
namespace LANDALIA.klib.kgeo {
    using System;
    using System.Runtime.InteropServices;
    using LANDALIA.klib.kcore;

    public class Box : AxesBase {
        /// <summary>
        /// This class's own pointer; the base holds the upcast one, and Dispose releases this one
        /// first.
        /// </summary>
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        /// <summary>
        /// The base is always given ownership of the upcast pointer, independent of cMemoryOwn.
        /// </summary>
        internal Box(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.Box_SWIGSmartPtrUpcast(cPtr), true)  {
          swigCMemOwnDerived = cMemoryOwn;
          swigCPtr = new HandleRef(this, cPtr);
        }

        
        internal static HandleRef getCPtr(Box obj) {
          return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Runs under the same lock as the base release, so both pointers are dropped in one step;
        /// clearing the flag before delete_Box keeps a repeated call from deleting twice.
        /// </summary>
        protected override void Dispose(bool disposing) {
          lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
              if (swigCMemOwnDerived) {
                swigCMemOwnDerived = false;
                kgeoPINVOKE.delete_Box(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            base.Dispose(disposing);
          }
        }

        public Box() : this(kgeoPINVOKE.new_Box__SWIG_0(), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public Box(Vector3 center, OrthogonalAxes halfAxes) : this(kgeoPINVOKE.new_Box__SWIG_1(Vector3.getCPtr(center), OrthogonalAxes.getCPtr(halfAxes)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds the box from a frame matrix and an extent vector instead of a center and
        /// half-axes.
        /// </summary>
        public Box(HMatrix frame, Vector3 extent) : this(kgeoPINVOKE.new_Box__SWIG_2(HMatrix.getCPtr(frame), Vector3.getCPtr(extent)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds the box from a point set; how the box is fitted to the points is decided on the
        /// native side.
        /// </summary>
        public Box(Vector3s points) : this(kgeoPINVOKE.new_Box__SWIG_3(Vector3s.getCPtr(points)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passing a null src sends a zero pointer to the native side.
        /// </summary>
        public Box(Box src) : this(kgeoPINVOKE.new_Box__SWIG_4(Box.getCPtr(src)), true) {
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public static Box createRef(Vector3 center, OrthogonalAxes halfAxes) {
          IntPtr cPtr = kgeoPINVOKE.Box_createRef__SWIG_0(Vector3.getCPtr(center), OrthogonalAxes.getCPtr(halfAxes));
          Box ret = (cPtr == IntPtr.Zero) ? null : new Box(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        /// <summary>
        /// Copies src natively and wraps the result as owned, returning null for a zero result.
        /// </summary>
        public static Box createCopy(Box src) {
          IntPtr cPtr = kgeoPINVOKE.Box_createCopy(Box.getCPtr(src));
          Box ret = (cPtr == IntPtr.Zero) ? null : new Box(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public static Box createRef(HMatrix frame, Vector3 extent) {
          IntPtr cPtr = kgeoPINVOKE.Box_createRef__SWIG_1(HMatrix.getCPtr(frame), Vector3.getCPtr(extent));
          Box ret = (cPtr == IntPtr.Zero) ? null : new Box(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public static Box createRef(Vector3s points) {
          IntPtr cPtr = kgeoPINVOKE.Box_createRef__SWIG_2(Vector3s.getCPtr(points));
          Box ret = (cPtr == IntPtr.Zero) ? null : new Box(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        /// <summary>
        /// Center, extent, corners and frame are wrapped without a zero check and so never come
        /// back null, while getSurface and getHalfAxes return null for a zero pointer.
        /// </summary>
        public Vector3 getCenter() {
          Vector3 ret = new Vector3(kgeoPINVOKE.Box_getCenter(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public Vector3 getExtent() {
          Vector3 ret = new Vector3(kgeoPINVOKE.Box_getExtent(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public Vector3s getCorners() {
          Vector3s ret = new Vector3s(kgeoPINVOKE.Box_getCorners(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public TriangleSet getSurface() {
          IntPtr cPtr = kgeoPINVOKE.Box_getSurface(swigCPtr);
          TriangleSet ret = (cPtr == IntPtr.Zero) ? null : new TriangleSet(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public OrthogonalAxes getHalfAxes() {
          IntPtr cPtr = kgeoPINVOKE.Box_getHalfAxes(swigCPtr);
          OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public HMatrix getFrame() {
          HMatrix ret = new HMatrix(kgeoPINVOKE.Box_getFrame(swigCPtr), true);
          if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

    }

}
