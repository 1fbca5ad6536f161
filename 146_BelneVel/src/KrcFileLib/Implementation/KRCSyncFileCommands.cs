/*
 * Wraps the file-level commands of a lazily created COM service as static methods; the private
 * constructor keeps the class from being instantiated. Each method converts this library's enums
 * and flags to the integers or interop enums the service expects, forwards the call, and casts
 * object results back to arrays. Any COMException is replaced by the exception ComError.Handling
 * builds from the service's error interface. The proxy is held per thread and created on that
 * thread's first call.
 */
using System;
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;
namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCSyncFileCommands
	{
		/// <summary>
		/// ThreadStatic: each thread starts with null and fills its own copy through the SyncFile
		/// getter.
		/// </summary>
		[ThreadStatic]
		private static ICKSyncFile3 _syncFile;
		private KRCSyncFileCommands() {}

		/// <summary>
		/// Creates the factory from its class id, takes the file service from it as ICKSyncFile3
		/// and releases the factory at once. The cached proxy is reused by every later call on the
		/// thread, including the error path in each catch.
		/// </summary>
		private static ICKSyncFile3 SyncFile
		{
			get
			{
				if(_syncFile == null)
				{
					// Obtain a KrcService Factory object
					KrcServiceFactory serviceFactory = (KrcServiceFactory) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));

					// Get our stuff
					_syncFile = (ICKSyncFile3) serviceFactory.GetService("WBC_KrcLib.SyncFile", "KrcFile");

					// cleanup the factory; always. ComServer is singleton and will be cleaned up based on overall ref cnt
					System.Runtime.InteropServices.Marshal.ReleaseComObject(serviceFactory);
				}
				return _syncFile;
			}
		}

		public static void AnalyseAll()
		{
			try
			{
				SyncFile.AnalyseAll(); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void Copy(string sourceName, string destinationName, CopyFlags flags)
		{
			try
			{
				// The flags enum goes to the service as its numeric value; Move passes the same
				// CopyFlags type the same way.
				SyncFile.Copy(sourceName, destinationName, (int) flags); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static Byte[] CopyFile2Mem(string sourceName, CopyFlags flags)
		{
			try
			{
				// The service hands the file contents back as an object; the cast expects a byte
				// array, and a null stays null.
				return (Byte[]) SyncFile.CopyFile2Mem(sourceName, (int) flags);
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncFile,e);
			}
		}
		public static void CopyMem2File(Byte[] contents, string destinationName, CopyFlags flags)
		{
			try
			{
				SyncFile.CopyMem2File(contents, destinationName, (int) flags);
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void CreateFile(string fullName, ItemTypes type, ModuleParts modulePart, string templateName, bool createAlways)
		{
			try
			{
				// createAlways passes through unchanged, while type and modulePart are cast to the
				// interop enums by numeric value.
				SyncFile.Create(fullName, (EKItemType) type, (EKModulePart) modulePart, templateName, createAlways); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void Delete(string fullName, bool deleteAlways)
		{
			try
			{
				// true maps to DeleteAlways and false to DeleteNone; the flags overload then does
				// the work, including its own error translation.
				DeleteFlags flags = (deleteAlways ==true)?DeleteFlags.DeleteAlways: DeleteFlags.DeleteNone;
				Delete(fullName, flags );
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncFile,e);
			}
		}
		public static void Delete(string fullName, DeleteFlags flags)
		{
			try
			{
				// Delete2 receives the flags as their numeric value.
				SyncFile.Delete2(fullName, (int) flags);
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static string GetFullName(string krcName)
		{
			try
			{
				return SyncFile.GetFullName(krcName); 
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncFile,e);
			}
		}
		public static string GetKrcName(string fullName)
		{
			try
			{
				return SyncFile.GetKrcName(fullName); 
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncFile,e);
			}
		}
		public static ItemProperties GetProperties(string name, ItemPropertyFlags mask)
		{
			try
			{
				// Every value is seeded before it is passed by ref, so whatever the service leaves
				// unset reaches ItemProperties with its seed.
				int _type = 0;
				string _dateTime = string.Empty;
				int _lowDateTime =0;
				int _highDateTime=0;
				int _dataSize=0;
				int _sonCounter = 0;
				int _release = 0;
				int _attribs = 0;
				int _layouts =0;
				int _process = 0;
				int _editable = 0;
				int _user = 0;
				int _inRelease =0;
				int _inLayout = 0;
				int inGenerate = 0;

				// The ref arguments must follow the service's parameter order exactly; swapping
				// two ints would still compile and would fill the wrong property.
				SyncFile.GetProperties(name, 
				                       (int) mask, 
				                       ref _type, 
				                       ref _dateTime, 
				                       ref _lowDateTime, 
				                       ref _highDateTime, 
				                       ref _dataSize, 
				                       ref _sonCounter, 
				                       ref _release, 
				                       ref _attribs,
				                       ref _layouts,
				                       ref _process,
				                       ref _editable,
				                       ref _user,
				                       ref _inRelease,	
				                       ref _inLayout, 
				                       ref inGenerate); 
				// The constructor receives the same fifteen values in the same order as the call
				// above, with only the mask left out.
				return new ItemProperties(_type, 
				                          _dateTime, 
				                          _lowDateTime, 
				                          _highDateTime,
				                          _dataSize,
				                          _sonCounter,
				                          _release,
				                          _attribs,
				                          _layouts,
				                          _process,
				                          _editable,
				                          _user,
				                          _inRelease,
				                          _inLayout,
				                          inGenerate);
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncFile,e);
			}
		}
		public static void Move(string sourceName, string destinationName, CopyFlags flags)
		{
			try
			{
				SyncFile.Move(sourceName, destinationName, (int) flags); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static string[] NameList(string path, ItemTypes type, ItemListFlags flags, out string[] infos)
		{
			try
			{
				// Both lists come back through ref object arguments seeded with null. The casts
				// turn them into string arrays, and a null left by the service stays null.
				object objNames=null;
				object objInfos =null;
				SyncFile.NameList(path,(int) type, (int) flags, ref objNames,ref objInfos);
				// infos is assigned before the return, so the out parameter is always set on the
				// success path.
				infos = (string[]) objInfos;
				return (string[]) objNames;

			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void Restore(string archiveFileName)
		{
			try
			{
				SyncFile.Restore(archiveFileName); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void SetAttribute(string fullName, ItemAttributes attibutes, ItemAttributes mask)
		{
			try
			{
				// The attribute values and the mask both go to the service as their numeric
				// values, in that order.
				SyncFile.SetAttribute(fullName, (int) attibutes, (int) mask); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
		public static void SynchronizeMirror()
		{
			try
			{
				SyncFile.SynchronizeMirror(); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncFile,COMerror);
			}
		}
	}
}
