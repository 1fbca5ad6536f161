/*
 * Wraps the line-editing calls of one lazily created COM service in static methods. Each method
 * forwards its arguments, casting this library's enums to the interop enums by numeric value, and
 * replaces any COMException with the exception ComError.Handling builds from the service's error
 * interface. Open returns an int, and the line, property, redeclare and select methods take an int
 * handle that Close finally ends. The service proxy is cached per thread, so each thread that
 * calls these methods gets and keeps its own.
 */
using System;
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;

namespace BelneVel.KrcFileLib.Implementation
{
	public static class KRCSyncEditCommands
	{
		/// <summary>
		/// ThreadStatic: each thread sees its own copy, which starts null and is filled on first
		/// use through the SyncEdit getter.
		/// </summary>
		[ThreadStatic]
		private static ICKSyncEdit2 _syncEdit;
		[ThreadStatic]
		private static ICKSyncFile _syncFile;
        public static void Close(int handle, bool save)
        {
            // Only -1 is rejected, and it is rejected before any COM call; every other value goes
            // to the service as given.
            if (handle == -1)
            {
                throw new ArgumentOutOfRangeException("handle", handle, "Handle is invalid!");
            }
            try
            {
                SyncEdit.Close(handle, save);
            }
            catch (COMException COMerror)
            {
                // The translated exception is thrown here, so the caller sees a COM failure
                // during Close.
                throw ComError.Handling((IKSyncError)SyncEdit, COMerror);
            }
        }

        /// <summary>
        /// On a thread's first use, the getter creates the service factory from its class id and
        /// asks it for the edit service, cast to ICKSyncEdit2. It then releases the factory at once
        /// and keeps the proxy in the thread's field, so later calls on this thread skip the
        /// factory.
        /// </summary>
        private static ICKSyncEdit2 SyncEdit
		{
			get
			{
				if(_syncEdit == null)
				{
					// Obtain a KrcService Factory object
					KrcServiceFactory srvFactoy = (KrcServiceFactory) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));

					// Get our stuff
					_syncEdit = (ICKSyncEdit2) srvFactoy.GetService("WBC_KrcLib.SyncEdit", "KrcFile");

					// cleanup the factory; always. ComServer is singleton and will be cleaned up based on overall ref cnt
					System.Runtime.InteropServices.Marshal.ReleaseComObject(srvFactoy);
				}
				return _syncEdit;
			}
		}

		private static ICKSyncFile SyncFile
		{
			get
			{
				if(_syncFile == null)
				{
					// Obtain a KrcService Factory object
					KrcServiceFactory srvFactory = (KrcServiceFactory) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));

					// Get our stuff
					_syncFile = (ICKSyncFile) srvFactory.GetService("WBC_KrcLib.SyncFile", "KrcFile");

					// cleanup the factory; always. ComServer is singleton and will be cleaned up based on overall ref cnt
					System.Runtime.InteropServices.Marshal.ReleaseComObject(srvFactory);
				}
				return _syncFile;
			}
		}

		public static void DeleteLines(int handle, int start, int count)
		{
			try
			{
				// start and count reach the service unchecked; any range error comes back as a
				// COMException and is translated below.
				SyncEdit.DeleteLines(handle, start, count); 
			}
			catch(COMException COMerror)
			{
				// The same cached proxy is cast to IKSyncError so ComError.Handling can read the
				// service's details for this failure; the exception it returns is thrown in place
				// of the COMException.
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static string[] GetLines(int handle, int start, int count)
		{
			try
			{
				// The service returns the lines as an object; the cast expects a string array, and
				// a null from the service stays null.
				return (string[]) SyncEdit.GetLines(handle, start, count); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void GetProperties(int handle, out int lineCount, out CodeTypes type)
		{
			try
			{
				// Both ref arguments are seeded before the call, lineCount with 0 and the type
				// with the unknown code; these values reach the caller if the service leaves them
				// unchanged.
				EKCodeType eType = EKCodeType.eCodeTypeUnknown;
				lineCount = 0;
				SyncEdit.GetProperties(handle, ref lineCount, ref eType); 
				// Maps the interop enum to CodeTypes by numeric value, so both enums must keep the
				// same numbering.
				type = (CodeTypes)eType;
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void InsertLines(int handle, int start, string[] lines)
		{
			try
			{
				SyncEdit.InsertLines(handle, start, lines); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static int Open(string fullName,	OpenModes openMode, EditModes editMode, string dbModule, string dbErrorKey)
		{
			try
			{
                // openMode goes to the service as a plain int while editMode is cast to the
                // interop enum; the int returned is what the handle-taking methods here expect.
                return SyncEdit.Open(fullName, (int) openMode, (EKEditMode) editMode, dbModule, dbErrorKey); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void OpenCloseRedeclare(EditModes editMode, string fileName, string variableName, string variableType, string variableValue)
		{
			try
			{
				// Takes a file name and edit mode rather than a handle, so no prior Open is needed
				// for this call.
				SyncEdit.OpenCloseRedeclare((EKEditMode) editMode, fileName, variableName, variableType, variableValue); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void Redeclare(int handle, string variableName, string variableType, string variableValue)
		{
			try
			{
				SyncEdit.Redeclare(handle, variableName, variableType, variableValue); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void ReplaceLines(int handle, int start, int count, string[] lines)
		{
			try
			{
				SyncEdit.ReplaceLines(handle, start, count, lines); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
		public static void SelectLine(int handle, int line, string options)
		{
			try
			{
				SyncEdit.SelectLine(handle, line, options); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncEdit,COMerror);
			}
		}
	}
}
