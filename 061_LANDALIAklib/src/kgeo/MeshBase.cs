/*
 * Wraps a native mesh object reached through kgeoPINVOKE: each instance holds a HandleRef to the
 * native pointer and a flag saying whether this wrapper must delete it. Public constructors and
 * the createRef factories obtain a new native pointer and take ownership of it. Every kgeoPINVOKE
 * call is followed by a SWIGPendingException check, so an error raised on the native side surfaces
 * as a managed exception. Getters wrap each returned pointer in a kcore wrapper that owns it.
 * Disposal, explicit or through the finalizer, releases the native object once and then zeroes the
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo
{

	public class MeshBase : IDisposable
	{
		private HandleRef swigCPtr;
		private bool swigCMemOwnBase;

		/// <summary>
		/// cMemoryOwn decides whether Dispose will call delete_MeshBase. Passing the wrapper itself
		/// into the HandleRef keeps it from being collected while a native call using the handle is
		/// still running.
		/// </summary>
		internal MeshBase(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwnBase = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef getCPtr(MeshBase obj)
		{
			// A null wrapper maps to a zero handle, so callers can pass null straight to
			// kgeoPINVOKE without a separate check.
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~MeshBase()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The ownership flag is cleared before the delete call and the handle is zeroed
			// afterwards, so a second Dispose does nothing. The lock keeps two threads from
			// deleting the same pointer.
			lock (this)
			{
				if (swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwnBase)
					{
						swigCMemOwnBase = false;
						kgeoPINVOKE.delete_MeshBase(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
			}
		}

		public MeshBase() : this(kgeoPINVOKE.new_MeshBase__SWIG_0(), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public MeshBase(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices) : this(kgeoPINVOKE.new_MeshBase__SWIG_1(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices)), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public MeshBase(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices, LANDALIA.klib.kcore.Vector3s normals, LANDALIA.klib.kcore.IndexVector normalIndices) : this(kgeoPINVOKE.new_MeshBase__SWIG_2(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices), LANDALIA.klib.kcore.Vector3s.getCPtr(normals), LANDALIA.klib.kcore.IndexVector.getCPtr(normalIndices)), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public static MeshBase createRef(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices)
		{
			IntPtr cPtr = kgeoPINVOKE.MeshBase_createRef__SWIG_0(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices));
			// A zero pointer from the native factory yields null rather than a wrapper around
			// nothing; any other pointer is wrapped with ownership.
			MeshBase ret = (cPtr == IntPtr.Zero) ? null : new MeshBase(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public static MeshBase createRef(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector vertexIndices, LANDALIA.klib.kcore.Vector3s normals, LANDALIA.klib.kcore.IndexVector normalIndices)
		{
			IntPtr cPtr = kgeoPINVOKE.MeshBase_createRef__SWIG_1(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(vertexIndices), LANDALIA.klib.kcore.Vector3s.getCPtr(normals), LANDALIA.klib.kcore.IndexVector.getCPtr(normalIndices));
			MeshBase ret = (cPtr == IntPtr.Zero) ? null : new MeshBase(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.Vector3s getVertices()
		{
			// The returned Vector3s is built with ownership true, so that wrapper, not this mesh,
			// is responsible for releasing the native object it holds.
			LANDALIA.klib.kcore.Vector3s ret = new LANDALIA.klib.kcore.Vector3s(kgeoPINVOKE.MeshBase_getVertices(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.IndexVector getVertexIndices()
		{
			LANDALIA.klib.kcore.IndexVector ret = new LANDALIA.klib.kcore.IndexVector(kgeoPINVOKE.MeshBase_getVertexIndices(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.Vector3s getNormals()
		{
			LANDALIA.klib.kcore.Vector3s ret = new LANDALIA.klib.kcore.Vector3s(kgeoPINVOKE.MeshBase_getNormals(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public LANDALIA.klib.kcore.IndexVector getNormalIndices()
		{
			LANDALIA.klib.kcore.IndexVector ret = new LANDALIA.klib.kcore.IndexVector(kgeoPINVOKE.MeshBase_getNormalIndices(swigCPtr), true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public virtual void add(MeshBase src)
		{
			// src goes through getCPtr, so a null src reaches the native add as a zero handle.
			kgeoPINVOKE.MeshBase_add(swigCPtr, MeshBase.getCPtr(src));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

	}

}
