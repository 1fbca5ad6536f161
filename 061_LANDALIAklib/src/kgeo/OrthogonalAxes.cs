/*
 * Wraps a native set of three axes, exposed to managed code as a subclass of Point3Set. Each
 * wrapper carries two native handles. The one given to Point3Set comes from
 * OrthogonalAxes_SWIGSmartPtrUpcast; the other is this class's own swigCPtr, with its own
 * ownership flag. Constructors and the createRef/createCopy factories obtain a fresh native
 * pointer, and the pending-exception check after each kgeoPINVOKE call rethrows native errors.
 * Accessors return owning wrappers for vectors, axis lists and the HMatrix frame. Disposal
 * releases the derived handle before handing off to the base class.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo
{

	public class OrthogonalAxes : Point3Set
	{
		private HandleRef swigCPtr;
		private bool swigCMemOwnDerived;

		/// <summary>
		/// The base always receives ownership true for the upcast pointer, while cMemoryOwn governs
		/// only the derived handle. The upcast runs before this body, so the base is set up first.
		/// </summary>
		internal OrthogonalAxes(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.OrthogonalAxes_SWIGSmartPtrUpcast(cPtr), true)
		{
			swigCMemOwnDerived = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef getCPtr(OrthogonalAxes obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// Everything runs inside one lock. The derived pointer is deleted only when owned and is
		/// then zeroed. base.Dispose is called on every path, including when this handle was
		/// already zero, so the Point3Set side always gets its own disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			lock (this)
			{
				if (swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwnDerived)
					{
						swigCMemOwnDerived = false;
						kgeoPINVOKE.delete_OrthogonalAxes(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				base.Dispose(disposing);
			}
		}

		public OrthogonalAxes() : this(kgeoPINVOKE.new_OrthogonalAxes__SWIG_0(), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public OrthogonalAxes(OrthogonalAxes src) : this(kgeoPINVOKE.new_OrthogonalAxes__SWIG_1(OrthogonalAxes.getCPtr(src)), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public OrthogonalAxes(LANDALIA.klib.kcore.Vector3 x, LANDALIA.klib.kcore.Vector3 y, LANDALIA.klib.kcore.Vector3 z) : this(kgeoPINVOKE.new_OrthogonalAxes__SWIG_2(LANDALIA.klib.kcore.Vector3.getCPtr(x), LANDALIA.klib.kcore.Vector3.getCPtr(y), LANDALIA.klib.kcore.Vector3.getCPtr(z)), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public static OrthogonalAxes createRef()
		{
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxes_createRef__SWIG_0();
			// A zero native pointer becomes null; any other pointer is wrapped with ownership, so
			// the returned wrapper is responsible for deleting it.
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public static OrthogonalAxes createRef(LANDALIA.klib.kcore.Vector3 x, LANDALIA.klib.kcore.Vector3 y, LANDALIA.klib.kcore.Vector3 z)
		{
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxes_createRef__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(x), LANDALIA.klib.kcore.Vector3.getCPtr(y), LANDALIA.klib.kcore.Vector3.getCPtr(z));
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public static OrthogonalAxes createRef(double x, double y, double z)
		{
			// The three doubles go to the native factory by value, unlike the overload above,
			// which passes the handles of three Vector3 wrappers.
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxes_createRef__SWIG_2(x, y, z);
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public static OrthogonalAxes createRef(LANDALIA.klib.kcore.Matrix3x3 rotation, LANDALIA.klib.kcore.Vector3 extent)
		{
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxes_createRef__SWIG_3(LANDALIA.klib.kcore.Matrix3x3.getCPtr(rotation), LANDALIA.klib.kcore.Vector3.getCPtr(extent));
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public static OrthogonalAxes createCopy(OrthogonalAxes src)
		{
			// src is resolved through getCPtr, so a null src becomes a zero handle passed to the
			// native copy; a zero result again maps to null.
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxes_createCopy(OrthogonalAxes.getCPtr(src));
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.Vector3 at(uint i)
		{
			// i is passed unchanged as uint to OrthogonalAxes_at, so a negative int cast by the
			// caller wraps to a large value rather than failing here.
			LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kgeoPINVOKE.OrthogonalAxes_at(swigCPtr, i), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public bool isOrthogonal()
		{
			bool ret = kgeoPINVOKE.OrthogonalAxes_isOrthogonal(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.Vector3 getExtent()
		{
			LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kgeoPINVOKE.OrthogonalAxes_getExtent(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.Vector3s getAxes()
		{
			LANDALIA.klib.kcore.Vector3s ret = new LANDALIA.klib.kcore.Vector3s(kgeoPINVOKE.OrthogonalAxes_getAxes(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.HMatrix getFrame()
		{
			// The frame comes back as an owning HMatrix wrapper, like the Vector3 and Vector3s
			// results of the other accessors.
			LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kgeoPINVOKE.OrthogonalAxes_getFrame(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

	}

}
