using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// Helper utility.
	/// </summary>
	public sealed class SyncronizeCallback
	{
		internal static ISynchronizeInvoke syncInvoke;

		/// <summary>
		/// Calls each delegate in the invocation list with (sender, args...). args must not be
		/// null. One try wraps the whole loop, so an exception is traced and the remaining
		/// delegates are skipped.
		/// </summary>
		public static void Invoke(object sender, MulticastDelegate callBack, params object[] args)
		{
			if (callBack != null)
			{
				// Enumerates the listeners
				try
				{
					// Copy the original arguments and add the sender at index 0.
					object[] list = new object[args.Length + 1];
					// Example: Invoke(s, cb, a, b) calls each delegate with s, a, b.
					Array.Copy(args, 0, list, 1, args.Length);
					list[0] = sender;

					// Walk through the listerners
					Delegate[] dlgtArr = callBack.GetInvocationList();
					// Invoke all delegates in call list.
					for (int i = 0; i < dlgtArr.Length; i++)
					{
						Delegate dlgt = dlgtArr[i];

						/* Try to use synchronized call. First check, if there is a handler for the 
						 * interface ISynchronizeInvoke. If there is none, then use the callback if the
						 * callback is a control of windows forms. */
						ISynchronizeInvoke isi = GetSyncInvoke(dlgt.Target);
						if ((isi != null) && (isi.InvokeRequired))
						{
							// This does not wait for the call. Exceptions inside the marshalled
							// call never reach the catch below.
							IAsyncResult ar = isi.BeginInvoke(dlgt, list);
						}
						else
						{
							if (isi == null)
							{
								// cannot sync, so just invoke.
								Trace.TraceWarning("SyncronizeCallback.Invoke: Use DynamicInvoke for Target: {0} Method: {1}", dlgt.Target ?? "<static>", dlgt.Method);
								// Runs on the calling thread.
								dlgt.DynamicInvoke(list);
							}
							else
							{
								// we are in thread save
								dlgt.DynamicInvoke(list);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("SyncronizeCallback Invoke: {0}", ex.ToString());
				}
			}
		}

		/// <summary>
		/// A Control is used only once its handle exists, because BeginInvoke needs one. Other
		/// targets are used if they implement ISynchronizeInvoke. Otherwise, or for static methods,
		/// the fallback set by SetSynchronizeInvoke applies.
		/// </summary>
		internal static ISynchronizeInvoke GetSyncInvoke(object target)
		{
			ISynchronizeInvoke isi = null;
			if (target is Control)
			{
				// is this control the Window
				if (((Control) target).IsHandleCreated)
				{
					isi = target as ISynchronizeInvoke;
				}
				else
				{
					Trace.TraceWarning("SyncronizeCallback.Invoke: Target has no Handle: {0}", target);
				}
			}
			else
			{
				isi = target as ISynchronizeInvoke;
			}

			if (isi == null)
			{
				isi = syncInvoke;
			}

			if ((isi != null) && (!isi.InvokeRequired))
			{
				Trace.TraceWarning("SyncronizeCallback.Invoke: No InvokeRequired for Target: {0}", target);
			}
			
			return isi;
		}
	}
}
