/*
 * Bridges managed code and native objects that are held by raw pointer. CdObjectWrapper,
 * Rrs2Wrapper and VrcManagerWrapper each own one native pointer, which they create or adopt. They
 * forward calls through Module1 helpers and release the pointer through a Dispose(bool) pattern
 * shared with the finalizer. NativeBuffer and UnicodeStringPointer each hold one unmanaged
 * allocation, and marshal_context disposes a list of such objects in insertion order when it is
 * disposed. Signal and NativeCopyValue are fixed-size native layouts whose copy and destroy steps
 * are delegated to Module1, and the remaining classes are immutable event argument types.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using msclr.interop;
using TelveVo.Rrs2;

/// <summary>
/// Opaque 96-byte native value: only the first eight bytes are named as a field, and the Size
/// setting reserves the rest of the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
[NativeCppClass]
internal struct Signal
{
	private long _data;

	[SpecialName]
	public static unsafe void CopyFrom(Signal* destination, Signal* source)
	{
		if (destination != null)
		{
			Module1.SignalCopyConstruct(destination, source);
		}
	}

	[SpecialName]
	public static unsafe void Destroy(Signal* value)
	{
		Module1.SignalDestruct(value);
	}
}

namespace msclr.interop
{
	/// <summary>
	/// Owns one native buffer pointer and frees it through Module1.MarshalByManagedPointer, either
	/// from Dispose or, if Dispose was never called, from the finalizer.
	/// </summary>
	internal class NativeBuffer : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		~NativeBuffer()
		{
			this.Dispose(false);
		}

		private unsafe void FreeBuffer()
		{
			Module1.MarshalByManagedPointer(this._ptr);
			// Keeps this object reachable until the native call returns, so the finalizer cannot
			// run on it while _ptr is still in use.
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Module1.MarshalByManagedPointer(this._ptr);
				GC.KeepAlive(this);
			}
			else
			{
				this.FreeBuffer();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Stops the finalizer from running later and releasing the same pointer a second time.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Copies a managed string into unmanaged UTF-16 memory and gives the caller a char pointer to
	/// it; that memory stays valid only until this object is disposed or finalized.
	/// </summary>
	internal class UnicodeStringPointer : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe UnicodeStringPointer(char** _to_object, string _from_object)
		{
			// StringToHGlobalUni returns IntPtr.Zero for a null string, so the caller's slot then
			// receives a null pointer and FreeString later skips the free.
			IntPtr intPtr = Marshal.StringToHGlobalUni(_from_object);
			this._ip = intPtr;
			*_to_object = (char*)this._ip.ToPointer();
			GC.KeepAlive(this);
		}

		~UnicodeStringPointer()
		{
			this.Dispose(false);
		}

		private void FreeString()
		{
			if (this._ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(this._ip);
			}
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.FreeString();
				return;
			}
			this.FreeString();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Collects cleanup objects in _clean_up_list and disposes them together; it has no finalizer,
	/// so entries are released only when Dispose is called explicitly.
	/// </summary>
	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list;

		public marshal_context()
		{
			LinkedList<object> linkedList = new LinkedList<object>();
			this._clean_up_list = linkedList;
		}

		/// <summary>
		/// Walks the list from first to last and calls Dispose on each entry that implements
		/// IDisposable; other entries are skipped, and an empty list does nothing. An exception
		/// from one entry ends the walk, so later entries are not disposed.
		/// </summary>
		private void DisposeCleanUpList()
		{
			IDisposable disposable;
			using (LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					do
					{
						disposable = enumerator.Current as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					while (enumerator.MoveNext());
				}
			}
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.DisposeCleanUpList();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

namespace TelveVo.Rrs2
{
	[DebuggerDisplay("Name = {Name}")]
	public partial class CdObjectWrapper : IDisposable
	{
		/// <summary>
		/// Native CdObject owned by this wrapper, set once by the private constructor.
		/// </summary>
		private unsafe CdObject* _object;

		~CdObjectWrapper()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Adopts an existing native object without copying it, so this wrapper's release path acts
		/// on that pointer; null is rejected before any wrapper is made.
		/// </summary>
		public static unsafe CdObjectWrapper Wrap(CdObject* @object)
		{
			if (@object == null)
			{
				throw new ArgumentNullException("object");
			}
			return new CdObjectWrapper(@object);
		}

		/// <summary>
		/// Allocates 320 bytes with Module1.@new, constructs a CdObject in them via Module1.Create,
		/// and wraps the result.
		/// </summary>
		public static unsafe CdObjectWrapper Create()
		{
			CdObject* cdObjectPtr;
			CdObject* storage = (CdObject*)Module1.@new(320uL);
			bool constructed = false;
			try
			{
				// A failed allocation is not raised here; it becomes a null pointer that the check
				// after the try block reports.
				if (storage == null)
				{
					cdObjectPtr = null;
					constructed = true;
				}
				else
				{
					cdObjectPtr = Module1.Create(storage);
					constructed = true;
				}
			}
			finally
			{
				// constructed stays false only if the constructor throws; the raw storage is then freed
				// so it does not leak, and the exception continues.
				if (!constructed)
				{
					Module1.delete(storage, 320uL);
				}
			}
			// Reached with null when the allocation failed or Module1.Create returned null; either
			// way the caller gets ArgumentNullException rather than a wrapper around null.
			if (cdObjectPtr == null)
			{
				throw new ArgumentNullException("object");
			}
			return new CdObjectWrapper(cdObjectPtr);
		}

		private unsafe CdObjectWrapper(CdObject* @object)
		{
			this._object = @object;
		}

		internal unsafe CdObject* GetObject()
		{
			return this._object;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseObject();
				return;
			}
			this.ReleaseObject();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	public partial class Rrs2Wrapper : IDisposable
	{
		/// <summary>
		/// Native manager made by the constructor; it is null if the 16-byte allocation failed,
		/// because the constructor stores the result without checking it.
		/// </summary>
		private unsafe Rrs2Manager* _rrs2Manager;

		public unsafe Rrs2Wrapper()
		{
			Rrs2Manager* _Rrs2ManagerPtr;
			// Uses the same allocate-then-construct sequence as CdObjectWrapper.Create, with 16
			// bytes and Module1.Ctor; the storage is deleted only when the constructor throws.
			Rrs2Manager* storage = (Rrs2Manager*)Module1.@new(16uL);
			bool constructed = false;
			try
			{
				if (storage == null)
				{
					_Rrs2ManagerPtr = null;
					constructed = true;
				}
				else
				{
					_Rrs2ManagerPtr = Module1.Ctor(storage);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(storage, 16uL);
				}
			}
			this._rrs2Manager = _Rrs2ManagerPtr;
			GC.KeepAlive(this);
		}

		~Rrs2Wrapper()
		{
			this.Dispose(false);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseManager();
				return;
			}
			this.ReleaseManager();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	public partial class VrcManagerWrapper : IDisposable
	{
		/// <summary>
		/// Native manager pointer given to Wrap; the members shown read it through VrcManagerPtr,
		/// so a null pointer fails before any native call.
		/// </summary>
		private unsafe VrcManager* _vrcManager;

		public unsafe int ProgramVersion
		{
			get
			{
				int programVersion = Module1.ProgramVersion(this.VrcManagerPtr);
				// Keeps the wrapper reachable until the native call has returned.
				GC.KeepAlive(this);
				return programVersion;
			}
		}

		private unsafe VrcManager* VrcManagerPtr
		{
			// Guards each native call: a null pointer, for example from Wrap(null), raises
			// ObjectDisposedException instead of being passed to Module1.
			get
			{
				VrcManager* vrcManagerPtr = this._vrcManager;
				if (vrcManagerPtr == null)
				{
					throw new ObjectDisposedException("VrcManagerWrapper");
				}
				return vrcManagerPtr;
			}
		}

		/// <summary>
		/// Unlike CdObjectWrapper.Wrap, this accepts null and defers the failure to the first
		/// member that reads VrcManagerPtr.
		/// </summary>
		public static unsafe VrcManagerWrapper Wrap(VrcManager* instance)
		{
			return new VrcManagerWrapper(instance);
		}

		private unsafe VrcManagerWrapper(VrcManager* manager)
		{
			this._vrcManager = manager;
		}

		public unsafe VrcInstanceWrapper GetInstanceFromList(int index)
		{
			// The int index is converted to ulong, so a negative value wraps around; for example,
			// -1 becomes 18446744073709551615. The returned native instance is wrapped by
			// VrcInstanceWrapper.Wrap.
			VrcInstanceWrapper vrcInstanceWrapper = VrcInstanceWrapper.Wrap(Module1.GetInstanceFromList(this.VrcManagerPtr, (ulong)index));
			GC.KeepAlive(this);
			return vrcInstanceWrapper;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Releases only on the explicit path; this class declares no finalizer, so a wrapper
			// that is never disposed never calls ReleaseManager.
			if (disposing)
			{
				this.ReleaseManager();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

namespace std
{
	/// <summary>
	/// Opaque 24-byte native value handled like Signal: copying and destruction go through Module1,
	/// and a null destination skips the copy.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct NativeCopyValue
	{
		private long _data;

		[SpecialName]
		public static unsafe void CopyFrom(NativeCopyValue* destination, NativeCopyValue* source)
		{
			if (destination != null)
			{
				Module1.NativeCopyValueCopyConstruct(destination, source);
			}
		}

		[SpecialName]
		public static unsafe void Destroy(NativeCopyValue* value)
		{
			Module1.NativeCopyValueDestruct(value);
		}
	}
}

namespace TelveVo.Rrs2
{
	/// <summary>
	/// The event argument classes that follow each store their constructor values and expose them
	/// read-only; their bool parameters and properties are marshalled as one-byte values.
	/// </summary>
	public class InstanceConnectedEventArgs : EventArgs
	{
		private bool _isConnected;

		public bool IsConnected
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isConnected;
			}
		}

		public InstanceConnectedEventArgs([MarshalAs(UnmanagedType.U1)] bool isConnected)
		{
			this._isConnected = isConnected;
		}
	}

	public class InstanceCreatedEventArgs : EventArgs
	{
		private bool _isCreated;

		public bool IsCreated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isCreated;
			}
		}

		public InstanceCreatedEventArgs([MarshalAs(UnmanagedType.U1)] bool isCreated)
		{
			this._isCreated = isCreated;
		}
	}

	public class InstanceDeletedEventArgs : EventArgs
	{
		private bool _isDeleted;

		public bool IsDeleted
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isDeleted;
			}
		}

		public InstanceDeletedEventArgs([MarshalAs(UnmanagedType.U1)] bool isDeleted)
		{
			this._isDeleted = isDeleted;
		}
	}

	public class InstanceBootedEventArgs : EventArgs
	{
		private bool _isBooted;

		public bool IsBooted
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isBooted;
			}
		}

		public InstanceBootedEventArgs([MarshalAs(UnmanagedType.U1)] bool isBooted)
		{
			this._isBooted = isBooted;
		}
	}

	public class ProgramActivatedEventArgs : EventArgs
	{
		private bool _isActivated;

		public bool IsActivated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isActivated;
			}
		}

		public ProgramActivatedEventArgs([MarshalAs(UnmanagedType.U1)] bool isActivated)
		{
			this._isActivated = isActivated;
		}
	}

	public class ProgramDeactivatedEventArgs : EventArgs
	{
		private bool _isDeactivated;

		public bool IsDeactivated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isDeactivated;
			}
		}

		public ProgramDeactivatedEventArgs([MarshalAs(UnmanagedType.U1)] bool isDeactivated)
		{
			this._isDeactivated = isDeactivated;
		}
	}

	public class ProgramChangedEventArgs : EventArgs
	{
		private string _programName;

		public string ProgramName
		{
			get
			{
				return this._programName;
			}
		}

		/// <summary>
		/// Stores the name as given, so ProgramName may be null.
		/// </summary>
		public ProgramChangedEventArgs(string programName)
		{
			this._programName = programName;
		}
	}

	public class InstanceShutdownEventArgs : EventArgs
	{
		private bool _isShutdown;

		public bool IsShutdown
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isShutdown;
			}
		}

		public InstanceShutdownEventArgs([MarshalAs(UnmanagedType.U1)] bool isShutdown)
		{
			this._isShutdown = isShutdown;
		}
	}

	public class JointValuesChangedEventArgs : EventArgs
	{
		private int _timeStamp;

		private int _mechanism;

		private List<double> _jointValues;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public int Mechanism
		{
			get
			{
				return this._mechanism;
			}
		}

		public IEnumerable<double> JointValues
		{
			get
			{
				return this._jointValues;
			}
		}

		/// <summary>
		/// Copies the sequence into a private list so later changes to the caller's collection do
		/// not appear in JointValues; null is rejected with the parameter name.
		/// </summary>
		public JointValuesChangedEventArgs(int timeStamp, int mechanism, IEnumerable<double> jointValues)
		{
			if (jointValues == null)
			{
				throw new ArgumentNullException("jointValues");
			}
			this._timeStamp = timeStamp;
			this._mechanism = mechanism;
			this._jointValues = new List<double>(jointValues);
		}
	}

	public class MotionStoppedEventArgs : EventArgs
	{
		private int _timeStamp;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		/// <summary>
		/// The timestamp is stored as given, with no unit or range check.
		/// </summary>
		public MotionStoppedEventArgs(int timeStamp)
		{
			this._timeStamp = timeStamp;
		}
	}

	public class ProgramEndedEventArgs : EventArgs
	{
		private int _timeStamp;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public ProgramEndedEventArgs(int timeStamp)
		{
			this._timeStamp = timeStamp;
		}
	}

	public class NextTargetEventArgs : EventArgs
	{
		private int _timeStamp;

		private int _mechanism;

		private int _targetHandle;

		private List<double> _targetValue;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public int Mechanism
		{
			get
			{
				return this._mechanism;
			}
		}

		public int TargetHandle
		{
			get
			{
				return this._targetHandle;
			}
		}

		public IEnumerable<double> TargetValue
		{
			get
			{
				return this._targetValue;
			}
		}

		/// <summary>
		/// Copies targetValue like JointValuesChangedEventArgs but has no explicit null check; a
		/// null sequence makes the List constructor throw ArgumentNullException.
		/// </summary>
		public NextTargetEventArgs(int timeStamp, int mechanism, int targetHandle, IEnumerable<double> targetValue)
		{
			this._timeStamp = timeStamp;
			this._mechanism = mechanism;
			this._targetHandle = targetHandle;
			this._targetValue = new List<double>(targetValue);
		}
	}

	public class TargetReachedEventArgs : EventArgs
	{
		private int _timeStamp;

		private int _mechanism;

		private int _targetHandle;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public int Mechanism
		{
			get
			{
				return this._mechanism;
			}
		}

		public int TargetHandle
		{
			get
			{
				return this._targetHandle;
			}
		}

		public TargetReachedEventArgs(int timeStamp, int mechanism, int targetHandle)
		{
			this._timeStamp = timeStamp;
			this._mechanism = mechanism;
			this._targetHandle = targetHandle;
		}
	}

	public class ToolChangedEventArgs : EventArgs
	{
		private int _timeStamp;

		private int _mechanism;

		private int _toolHandle;

		private List<double> _toolValue;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public int Mechanism
		{
			get
			{
				return this._mechanism;
			}
		}

		public int ToolHandle
		{
			get
			{
				return this._toolHandle;
			}
		}

		public IEnumerable<double> ToolValue
		{
			get
			{
				return this._toolValue;
			}
		}

		/// <summary>
		/// Follows the same rule as NextTargetEventArgs: the tool values are copied at
		/// construction, and later changes to the source do not show.
		/// </summary>
		public ToolChangedEventArgs(int timeStamp, int mechanism, int toolHandle, IEnumerable<double> toolValue)
		{
			this._timeStamp = timeStamp;
			this._mechanism = mechanism;
			this._toolHandle = toolHandle;
			this._toolValue = new List<double>(toolValue);
		}
	}

	public class OuputChangedEventArgs : EventArgs
	{
		private int _timeStamp;

		private int _signalIndex;

		private object _value;

		private SignalType _signalType;

		public int TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
		}

		public int SignalIndex
		{
			get
			{
				return this._signalIndex;
			}
		}

		public SignalType Type
		{
			get
			{
				return this._signalType;
			}
		}

		public object SignalValue
		{
			get
			{
				return this._value;
			}
		}

		/// <summary>
		/// The value is kept as a plain object next to its SignalType, and the constructor does not
		/// check that the two agree.
		/// </summary>
		public OuputChangedEventArgs(int timeStamp, int signalIndex, SignalType signalType, object value)
		{
			this._timeStamp = timeStamp;
			this._signalIndex = signalIndex;
			this._value = value;
			this._signalType = signalType;
		}
	}
}
