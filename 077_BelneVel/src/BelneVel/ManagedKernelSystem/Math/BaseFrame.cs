/*
 * Wraps a native CKrcBase, created either empty or from the native object of another BaseFrame. On
 * Dispose it is torn down with CKrcBase_Destroy and then freed with @delete.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math
{
	public class BaseFrame : global::System.IDisposable, BelneVel.KernelSystem.Math.IBaseFrame  
	{
		unsafe CKrcBase* krcBase;
		BelneVel.KernelSystem.Math.IFrame @base;
		BelneVel.KernelSystem.EEsysEnum m_Type;
		BelneVel.KernelSystem.Math.IFrame offset;

		/// <summary>
		/// The argument must really be a BaseFrame, because the cast reads its krcBase field. Any
		/// other IFrame throws InvalidCastException, and null throws NullReferenceException when
		/// the field is read.
		/// </summary>
		public unsafe BaseFrame(BelneVel.KernelSystem.Math.IFrame @base)
		{
			CKrcBase* _krcBase;
			CKrcBase* p = (CKrcBase*)@new(200u);
			try
			{
				_krcBase = (p != null) ? CKrcBase_Create(p, 
				((BelneVel.ManagedKernelSystem.Math.BaseFrame)@base).krcBase)
				: null;
			}
			catch
			{
				@delete(p, 200u);
				throw;
			}
			// The field is assigned only after Create has succeeded.
			krcBase = _krcBase;
		}

		public unsafe BaseFrame()
		{
			CKrcBase* p = (CKrcBase*)@new(200u);
			try
			{
				krcBase = (p != null) ? CKrcBase_Create(p)
				: null;
			}
			catch
			{
				@delete(p, 200u);
				throw;
			}
		}

		public unsafe CKrcBase* GetUnmanagedPtr()
		{
			return krcBase;
		}

		public unsafe CKrcBase* GetUnmanaged()
		{
			return krcBase;
		}

		public virtual BelneVel.KernelSystem.Math.IFrame Base
		{
			get
			{
				return @base;
			}
		}

		unsafe void ReleaseNative()
		{
			if(krcBase != null)
			{
				CKrcBase_Destroy(krcBase);
				@delete(krcBase, 200u);
				krcBase = null;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseNative();
			}
			else
			{
				ReleaseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}

	}
}
