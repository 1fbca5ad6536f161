/*
 * Wraps a native two-phase distance calculator, built from a broad and a narrow pair calculator,
 * in a disposable .NET object whose calls forward through kdistPINVOKE to the native instance held
 * in swigCPtr. Apart from disposal, each public call makes its native call, then checks the
 * pending-exception flag and rethrows any error raised on the native side before returning. Native
 * pointers that come back are wrapped in new owning objects, and a zero pointer becomes null
 * wherever the code checks for one. Disposal releases this class's own pointer first and then lets
 * the base release its upcast pointer.
 */
namespace LANDALIA.klib.kdist {
    using System;
    using System.Runtime.InteropServices;
    using LANDALIA.klib.kcore;
    using LANDALIA.klib.kgeo;

    public class TwoPhaseDistanceCalculator : BaseDistanceCalculator {
        /// <summary>
        /// Pointer to the native object as this class's type; the base keeps its own upcast
        /// pointer, so the two are released separately.
        /// </summary>
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        /// <summary>
        /// The base is always told it owns the upcast pointer, whatever cMemoryOwn says; only this
        /// class's pointer follows the argument.
        /// </summary>
        internal TwoPhaseDistanceCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.TwoPhaseDistanceCalculator_SWIGSmartPtrUpcast(cPtr), true)  {
          swigCMemOwnDerived = cMemoryOwn;
          swigCPtr = new HandleRef(this, cPtr);
        }

        
        /// <summary>
        /// A null wrapper yields a zero handle, so passing null into a native call hands the native
        /// side a null pointer instead of failing here.
        /// </summary>
        internal static HandleRef getCPtr(TwoPhaseDistanceCalculator obj) {
          return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Clearing the flag before the delete and zeroing the handle afterwards turn a second
        /// Dispose, or the finalizer after an explicit Dispose, into a no-op for this pointer;
        /// base.Dispose still runs each time but applies the same guard to its own pointer.
        /// </summary>
        protected override void Dispose(bool disposing) {
          lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
              if (swigCMemOwnDerived) {
                swigCMemOwnDerived = false;
                kdistPINVOKE.delete_TwoPhaseDistanceCalculator(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            base.Dispose(disposing);
          }
        }

        public TwoPhaseDistanceCalculator(IPairDistCalculator broadDistCalc, IPairDistCalculator narrowDistCalc) : this(kdistPINVOKE.new_TwoPhaseDistanceCalculator(IPairDistCalculator.getCPtr(broadDistCalc), IPairDistCalculator.getCPtr(narrowDistCalc)), true) {
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Unlike the public constructor, this factory returns null when the native side hands back
        /// a zero pointer.
        /// </summary>
        public static TwoPhaseDistanceCalculator createRef(IPairDistCalculator broadDistCalc, IPairDistCalculator narrowDistCalc) {
          IntPtr cPtr = kdistPINVOKE.TwoPhaseDistanceCalculator_createRef(IPairDistCalculator.getCPtr(broadDistCalc), IPairDistCalculator.getCPtr(narrowDistCalc));
          TwoPhaseDistanceCalculator ret = (cPtr == IntPtr.Zero) ? null : new TwoPhaseDistanceCalculator(cPtr, true);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public override void setTestPairSet(TestPairSet newTestPairSet) {
          kdistPINVOKE.TwoPhaseDistanceCalculator_setTestPairSet(swigCPtr, TestPairSet.getCPtr(newTestPairSet));
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
        }

        public override TestPairSet getTestPairSet() {
          IntPtr cPtr = kdistPINVOKE.TwoPhaseDistanceCalculator_getTestPairSet(swigCPtr);
          // The set is wrapped with ownership set to true, so the caller is responsible for
          // disposing the returned wrapper.
          TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public void cleanCreatedProximityStructures() {
          kdistPINVOKE.TwoPhaseDistanceCalculator_cleanCreatedProximityStructures(swigCPtr);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
        }

        public SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t determineCollisionStateForAllTestPairs() {
          // No zero-pointer check is made here, so the caller always gets a wrapper object; the
          // map type is opaque and this file offers no access to its entries.
          SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t ret = new SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(kdistPINVOKE.TwoPhaseDistanceCalculator_determineCollisionStateForAllTestPairs(swigCPtr), true);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public override bool determineCollisionState() {
          bool ret = kdistPINVOKE.TwoPhaseDistanceCalculator_determineCollisionState(swigCPtr);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public override double calcDistance() {
          double ret = kdistPINVOKE.TwoPhaseDistanceCalculator_calcDistance(swigCPtr);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public override double calcDistanceBetweenSafetyZones() {
          double ret = kdistPINVOKE.TwoPhaseDistanceCalculator_calcDistanceBetweenSafetyZones(swigCPtr);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        /// <summary>
        /// Both structure getters take a Color, return null when the native side returns a zero
        /// pointer, and otherwise wrap the result as owned by the caller.
        /// </summary>
        public override GeometricNode getBroadPhaseCollisionStructure(Color color) {
          IntPtr cPtr = kdistPINVOKE.TwoPhaseDistanceCalculator_getBroadPhaseCollisionStructure(swigCPtr, Color.getCPtr(color));
          GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

        public override GeometricNode getNarrowPhaseCollisionStructure(Color color) {
          IntPtr cPtr = kdistPINVOKE.TwoPhaseDistanceCalculator_getNarrowPhaseCollisionStructure(swigCPtr, Color.getCPtr(color));
          GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
          if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        }

    }

}
