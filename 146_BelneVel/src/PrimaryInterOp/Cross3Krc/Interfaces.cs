/*
 * Declares COM interfaces for a cross log and an I/O controller so managed code can call an
 * existing COM object. TypeIdentifier lets these embedded types match the COM definitions by GUID,
 * and each call goes through the runtime to that object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrimaryInterOp.Cross3Krc {

	/// <summary>
	/// IUnknown-only, so calls bind to vtable slots in declaration order; reordering these methods
	/// would invoke the wrong native function.
	/// </summary>
	[ComImport]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("39175F8C-8D6F-4CE8-B3E1-6CD4F2697DC1")]
	public interface ICKSyncCrossLog {
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		void ShowMaximized();
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		void ClearCrossLog();
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		void SaveCrossLog([In,MarshalAs(UnmanagedType.BStr)] string bstrFileName);
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		void SetLogOption([In] bool bLogOn);
	}
	
	/// <summary>
	/// Without an InterfaceType attribute the runtime treats this as dual, so DispIds serve
	/// late-bound calls.
	/// </summary>
	[ComImport]
	[TypeIdentifier]
	[Guid("869DF077-42FA-4F99-8166-C71E3F4FA007")]
	public interface ICKSyncIo3 : ICKSyncIo2 	{
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610743808)]
		void IoControl([In] EKIOControl eControl,[In] int nBus,[In] int nParam);
		[DispId(1610874880)]
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs (UnmanagedType.BStr)]
		string PrepareIOSys();
		[DispId(1610874881)]
		[MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]
		void ReloadIOSys([In,MarshalAs (UnmanagedType.BStr)] string bstrTransactionId);
	}
}
