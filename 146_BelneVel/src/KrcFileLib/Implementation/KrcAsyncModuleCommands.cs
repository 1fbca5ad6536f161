/*
 * Offers the module commands of a COM service in the Begin/End asynchronous pattern. Each Begin
 * method creates a KRCModuleAsyncResult tagged with its command, passes it to the service as the
 * callback sink together with its JobID, and returns it at once. When the service answers, the
 * matching On method packs the reply into a result array and calls SetCompleted. The End method
 * then runs CheckEndCommand and reads the first result. That check confirms the result belongs to
 * its own command, allows only one End call, waits if the job is still pending and rethrows any
 * stored error.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using PrimaryInterOp.Cross3Krc;
using System.Windows.Threading;


namespace BelneVel.KrcFileLib.Implementation
{
	public static class KRCAsyncModuleCommands
	{
		/// <summary>
		/// Unlike the synchronous wrappers, this field is a plain static, so all threads share the
		/// one proxy created on first use.
		/// </summary>
		private static PrimaryInterOp.Cross3Krc.ICKAsyncModule _asyncModule;

		/// <summary>
		/// Creates the factory from its class id, gets the module service from it and releases the
		/// factory; the proxy stays cached for all later Begin calls.
		/// </summary>
		private static PrimaryInterOp.Cross3Krc.ICKAsyncModule AsyncModule
		{
			get
			{
				if (_asyncModule == null)
				{
					// Obtain a KrcService Factory object
					PrimaryInterOp.Cross3Krc.KrcServiceFactory serviceFactory = (PrimaryInterOp.Cross3Krc.KrcServiceFactory) Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));

					// Get our stuff
					_asyncModule = (PrimaryInterOp.Cross3Krc.ICKAsyncModule) serviceFactory.GetService("WBC_KrcLib.AsyncModule", "KrcFileLib");

					// cleanup the factory; always. ComServer is singleton and will be cleaned up based on overall ref cnt
					System.Runtime.InteropServices.Marshal.ReleaseComObject(serviceFactory);
				}
				return _asyncModule;
			}
		}

		public static IAsyncResult BeginGetProperties(string name, ModuleInfoPropertyFlags mask, AsyncCallback callback, object asyncState)
		{
			// The result object serves both as the IAsyncResult returned to the caller and as the
			// COM callback target, so its JobID and command travel with the request.
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.GetProperties, callback, asyncState);
			// The call only starts the job. A COMException raised here reaches the caller
			// unchanged, without the ComError translation the synchronous wrappers apply.
			AsyncModule.GetProperties(ar, ar.JobID, name, (int) mask);
			return ar;
		}

		public static IAsyncResult BeginGetUserAttribute(string fullName, string attribute, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.GetUserAttribute, callback, asyncState);
			AsyncModule.GetUserAttribute(ar, ar.JobID, fullName, attribute);
			return ar;
		}

		public static IAsyncResult BeginModuleDependenciesList(Interpreters interpreter, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.ModuleDependenciesList, callback, asyncState);
			AsyncModule.ModuleDependenciesList(ar, ar.JobID, (PrimaryInterOp.Cross3Krc.EKInterpreter) interpreter);
			return ar;
		}

		public static IAsyncResult BeginSetProperties(string fullName, ModuleInfoPropertyFlags mask, bool visible, bool readable, string user, string comment, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.SetProperties, callback, asyncState);
			AsyncModule.SetProperties(ar, ar.JobID, fullName, (int) mask, visible, readable, user, comment);
			return ar;
		}

		public static IAsyncResult BeginSetUserAttribute(string fullName, string attribute, string value, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.SetUserAttribute, callback, asyncState);
			AsyncModule.SetUserAttribute(ar, ar.JobID, fullName, attribute, value);
			return ar;
		}

	    public static IAsyncResult BeginUserAttributesList(string fullName, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult ar = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.UserAttributesList, callback, asyncState);
			AsyncModule.UserAttributesList(ar, ar.JobID, fullName);
			return ar;
		}

		public static ModuleProperties EndGetProperties(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.GetProperties, asyncResult);
			// Results[0] holds the ModuleProperties that OnGetProperties stored; this unboxing
			// cast needs that exact struct type.
			return (ModuleProperties) ((KRCModuleAsyncResult) asyncResult).Results[0];
		}

		public static string EndGetUserAttribute(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.GetUserAttribute, asyncResult);
			return (string) ((KRCModuleAsyncResult) asyncResult).Results[0];
		}

		public static string[] EndModuleDependenciesList(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.ModuleDependenciesList, asyncResult);
			// OnModuleDependenciesList stores the raw object from the service; this cast is where
			// it must turn out to be a string array.
			return (string[]) ((KRCModuleAsyncResult) asyncResult).Results[0];
		}

		public static void EndSetProperties(IAsyncResult asyncResult)
		{
			// There is nothing to return, but the check still waits for completion and rethrows
			// any stored error.
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.SetProperties, asyncResult);
		}

		public static void EndSetUserAttribute(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.SetUserAttribute, asyncResult);
		}

		public static System.Collections.Specialized.NameValueCollection EndUserAttributesList(IAsyncResult asyncResult)
		{
		    KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.UserAttributesList, asyncResult);
		    return (NameValueCollection)((KRCModuleAsyncResult)asyncResult).Results[0];
		}

		private class KRCModuleAsyncResult : AsyncResultBase,PrimaryInterOp.Cross3Krc.ICKCallbackModule
		{

			#region ICKCallbackModule Members

			/// <summary>
			/// The job id is not read; the reply is tied to its request because this object was the
			/// sink passed with it.
			/// </summary>
			public void OnGetProperties(int nJobId,
			                                               PrimaryInterOp.Cross3Krc.EKSourceType eSourceType,
			                                               int nDataSize,
			                                               int nSourceSize,
			                                               int nSonCounter,
			                                               int nRelease,
			                                               bool bPredefined,
			                                               bool bOldParent,
			                                               bool bParent,
			                                               bool bVisible,
			                                               bool bReadable,
			                                               bool bErrors,
			                                               bool bChanged,
			                                               bool bHasData,
			                                               string bstrUser,
			                                               string bstrComment,
			                                               PrimaryInterOp.Cross3Krc.EKItemState eItemState0,
			                                               PrimaryInterOp.Cross3Krc.EKItemState eItemState1)
			{
				// The struct is declared without new; each field is set below before it is stored,
				// and the service enums are cast to this library's enums by numeric value.
				ModuleProperties prop;
				prop.SourceType = (SourceTypes) eSourceType;
				prop.DataSize = nDataSize;
				prop.SourceSize = nSourceSize;
				prop.SonCounter = nSonCounter;
				prop.Release = nRelease; 
				prop.Predefined = bPredefined;
				prop.OldParent = bOldParent;
				prop.Parent = bParent;
				prop.Visible = bVisible;
				prop.Readable = bReadable;
				prop.Errors = bErrors;
				prop.Changed = bChanged;
				prop.HasData = bHasData;
				prop.User = bstrUser;
				prop.Comment =bstrComment;
				prop.ItemState0 = (ItemStates) eItemState0;
				prop.ItemState1 = (ItemStates) eItemState1;

				// Wrapping the struct in an object array boxes it; EndGetProperties unboxes it
				// again from index 0.
				SetCompleted(new object[] {prop});
			}

			public void OnGetUserAttribute(int nJobId, string bstrValue)
			{
				SetCompleted(new object[] {bstrValue});
			}

			public void OnModuleDependenciesList(int nJobId, object varDependencies)
			{
				SetCompleted(new object[] {varDependencies});
			}

			/// <summary>
			/// Set commands complete with no result array, and their End methods return nothing.
			/// </summary>
			public void OnSetProperties(int nJobId)
			{
				SetCompleted();
			}

			public void OnSetUserAttribute(int nJobId)
			{
				SetCompleted();
			}

            /// <summary>
            /// Names and values are parallel arrays; a name without a matching value is added with
            /// a null value.
            /// </summary>
            public void OnUserAttributesList(int nJobId,  object varNames, object varValues)
			{
				// A null array from the service counts as empty, so a module without attributes
				// yields an empty collection.
				string[] names = (string[]) varNames ?? new string[0];
				string[] values = (string[]) varValues ?? new string[0];
			    var attributes = new NameValueCollection(names.Length);
				for(int i =0; i < names.Length; i++)
				{
					// NameValueCollection.Add keeps repeated names under one key and appends their
					// values, so duplicate names do not throw.
					attributes.Add(names[i], i < values.Length ? values[i] : null);
				}

			    SetCompleted(new object[]{attributes});
			}
			#endregion

			/// <summary>
			/// Tags each result with the command that created it, so an End method refuses a result
			/// started by a different Begin method.
			/// </summary>
			internal enum Commands
			{
				GetProperties,
				ModuleDependenciesList,
				GetUserAttribute,
				UserAttributesList,
				SetUserAttribute,
				SetProperties
			}

			private readonly Commands command;

			public KRCModuleAsyncResult(Commands command, AsyncCallback ac, object asyncState) : base(ac, asyncState)
			{
				this.command = command;
			}

			/// <summary>
			/// The order of checks matters. A null argument is reported before the type check, the
			/// command check stops an End call meant for another Begin, and endXXXCalled is set
			/// before the wait so a second End call fails instead of waiting again.
			/// </summary>
			internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
			{
				KRCModuleAsyncResult ar = asyncResult as KRCModuleAsyncResult;
				if (asyncResult == null)
				{
					throw new ArgumentNullException("asyncResult");
				}
				if (ar == null)
				{
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				}
				if (ar.command != command)
				{
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				}
				if (ar.endXXXCalled)
				{
					throw new InvalidOperationException("EndXXX called twice!");
				}

				ar.endXXXCalled = true;

				if (!((IAsyncResult) ar).IsCompleted)
				{
					// Blocks on the inherited wait handle until the callback completes the job;
					// ThrowOnError runs after that, so End either returns results or raises.
					ar.waitHandle.WaitOne();
				}
				ar.ThrowOnError();
			}
		} //class
	}
} //namespace
