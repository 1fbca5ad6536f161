/*
 * Calls the module service synchronously through a proxy created lazily on each thread; the
 * private constructor keeps the class from being instantiated. Arguments and enums are passed on
 * by numeric value, COM failures become the exceptions ComError.Handling builds, and list results
 * are converted from COM objects into .NET arrays or a Hashtable.
 */
using System;
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;
using System.Collections;

namespace BelneVel.KrcFileLib.Implementation
{

	public sealed class KRCSyncModuleCommands
	{
		/// <summary>
		/// ThreadStatic: each thread starts with null and creates its own proxy on first use.
		/// </summary>
		[ThreadStatic]
		private static ICKSyncModule _syncModule;
		private KRCSyncModuleCommands() {}
		/// <summary>
		/// Creates the factory from its class id, takes the module service from it and releases the
		/// factory, keeping the proxy for the thread's later calls.
		/// </summary>
		private static ICKSyncModule SyncModule
		{
			get
			{
				if(_syncModule == null)
				{
					// Obtain a KrcService Factory object
					//dynamically COM creation
					KrcServiceFactory serviceFactory = (KrcServiceFactory) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
					// Get our stuff
					_syncModule = (ICKSyncModule) serviceFactory.GetService("WBC_KrcLib.SyncModule", "KrcFile");

					// cleanup the factory; always. ComServer is singleton and will be cleaned up based on overall ref cnt
					System.Runtime.InteropServices.Marshal.ReleaseComObject(serviceFactory);
				}
				return _syncModule;
			}
		}
		public static ModuleProperties GetProperties(string fullName, ModuleInfoPropertyFlags mask)
		{
			try
			{
				// Most ref arguments point straight into the fields of the new struct, so the
				// service writes them in place. The three enums go through locals of the interop
				// types and are cast after the call.
				ModuleProperties m = new ModuleProperties();

				// Seeded with unknown and none, so those values reach the caller if the service
				// leaves them unset.
				EKItemState eState0 = EKItemState.eItemStateUnknown;
				EKItemState eState1 = EKItemState.eItemStateUnknown;
				EKSourceType eSourceType = EKSourceType.eSourceTypeNone;
				SyncModule.GetProperties(fullName, (int) mask, ref eSourceType, 
				                         ref m.DataSize, ref m.SourceSize, ref m.SonCounter, ref m.Release,
				                         ref m.Predefined, ref m.OldParent, ref m.Parent, ref m.Visible, ref m.Readable, 
				                         ref m.Errors, ref m.Changed, ref m.HasData,ref m.User, ref  m.Comment, 
				                         ref eState0,
				                         ref eState1);
				m.SourceType = (SourceTypes)eSourceType;
				m.ItemState0 = (ItemStates)eState0;
				m.ItemState1 = (ItemStates)eState1;
				return m;
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncModule,e);
			}
		}

		public static string GetUserAttribute(string fullName, string attribute)
		{
			try
			{
				return SyncModule.GetUserAttribute(fullName, attribute); 
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncModule,e);
			}
		}
		public static string[]  ModuleDependenciesList(Interpreters interpreter)
		{
			try
			{
				// The list comes back as an object and is cast to a string array; a null stays
				// null.
				return (string[]) SyncModule.ModuleDependenciesList((EKInterpreter) interpreter); 
			}
			catch(COMException e)
			{
				throw ComError.Handling((IKSyncError)SyncModule,e);
			}
		}
		public static void SetProperties(string fullName, ModuleInfoPropertyFlags mask, bool visible, bool readable, string user, string comment)
		{
			try
			{
				SyncModule.SetProperties(fullName, (int) mask, visible, readable, user, comment); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncModule,COMerror);
			}
		}
		public static void SetUserAttribute(string fullName, string attribute, string value)
		{
			try
			{
				SyncModule.SetUserAttribute(fullName, attribute, value); 
			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncModule,COMerror);
			}
		}
		public static Hashtable UserAttributesList(string fullName)
		{
			try
			{
				object _AttributeNames = null;
				object _AttributeValues = null;

				// Names and values come back as two parallel arrays through ref objects seeded
				// with null.
				SyncModule.UserAttributesList(fullName,ref _AttributeNames,ref _AttributeValues); 
				string[] names = (string[]) _AttributeNames;
				string[] values = (string[]) _AttributeValues;
				// The table is sized to the name count, and each name is paired with the value at
				// the same index, so the values array must be at least as long as the names array.
				Hashtable attributes = new Hashtable(names.Length);
				for(int i =0; i < names.Length; i++)
				{
					// Hashtable.Add throws ArgumentException on a repeated name; that is not a
					// COMException, so it passes the catch below untranslated.
					attributes.Add(names[i], values[i]);
				}
				return attributes;

			}
			catch(COMException COMerror)
			{
				throw ComError.Handling((IKSyncError)SyncModule,COMerror);
			}
		}

	}

}
