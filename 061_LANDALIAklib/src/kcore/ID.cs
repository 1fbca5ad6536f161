/*
 * Wraps a native identifier object that carries a name and a uuid. It follows the same
 * owning-handle lifecycle as the other kcore wrappers: only owning instances delete the native
 * object, once, on Dispose or finalization. Every accessor is a kcorePINVOKE call followed by a
 * rethrow of any pending exception. The uuid can be read or set either as a uuid wrapper or as a
 * string.
 */
namespace LANDALIA.klib.kcore
{

    using System;
    using System.Runtime.InteropServices;

    public class ID : IDisposable
    {
        /// <summary>
        /// Native pointer for this identifier, zeroed once released.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// Set only for wrappers that must call delete_ID; cleared just before that call.
        /// </summary>
        private bool swigCMemOwnBase;

        internal ID(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// A null ID becomes a zero handle rather than an exception.
        /// </summary>
        internal static HandleRef getCPtr(ID obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~ID()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the ownership flag before delete_ID and zeroes the handle afterward, so repeated
        /// calls and a later finalizer run do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwnBase)
                    {
                        swigCMemOwnBase = false;
                        kcorePINVOKE.delete_ID(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        public ID() : this(kcorePINVOKE.new_ID__SWIG_0(), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// The name is handed to the native constructor as is, and any rejection shows up as the
        /// pending exception thrown below.
        /// </summary>
        public ID(string name) : this(kcorePINVOKE.new_ID__SWIG_1(name), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending)
            {
                throw kcorePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// Unlike the constructors, returns null when the native side hands back a zero pointer; a
        /// non-zero pointer is wrapped as owned.
        /// </summary>
        public static ID createRef()
        {
            IntPtr cPtr = kcorePINVOKE.ID_createRef__SWIG_0();
            ID ret = (cPtr == IntPtr.Zero) ? null : new ID(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public static ID createRef(string name)
        {
            IntPtr cPtr = kcorePINVOKE.ID_createRef__SWIG_1(name);
            ID ret = (cPtr == IntPtr.Zero) ? null : new ID(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Each call yields a new owning uuid wrapper that the caller must dispose.
        /// </summary>
        public uuid getUUID()
        {
            uuid ret = new uuid(kcorePINVOKE.ID_getUUID(swigCPtr), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// A null uuId is passed to the native setter as a zero handle.
        /// </summary>
        public void setUUID(uuid uuId)
        {
            kcorePINVOKE.ID_setUUID(swigCPtr, uuid.getCPtr(uuId));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setName(string name)
        {
            kcorePINVOKE.ID_setName(swigCPtr, name);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public string getName()
        {
            string ret = kcorePINVOKE.ID_getName(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public string getUuidAsString()
        {
            string ret = kcorePINVOKE.ID_getUuidAsString(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Inside this method the string parameter named uuid hides the uuid type, so the type
        /// cannot be referred to here by that simple name.
        /// </summary>
        public void setUuidFromString(string uuid)
        {
            kcorePINVOKE.ID_setUuidFromString(swigCPtr, uuid);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

    }

}
