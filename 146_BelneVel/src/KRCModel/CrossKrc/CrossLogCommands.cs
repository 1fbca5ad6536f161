/*
 * Static wrapper around the controller's synchronous cross log service. Each public command
 * reaches the COM proxy through the lazily created SyncCrossLog property. Any COMException is
 * replaced by the exception that ComError.Handling builds. The proxy is cached per thread, so the
 * first command on each thread creates its own service object through the factory.
 */
using System;
using PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.CrossKrc
{
	public sealed class CrossLogCommands
	{
		public enum ShowLogType
		{
			Normal,
			Maximized,
			Minimized
		}

		/// <summary>
		/// ThreadStatic gives each thread its own proxy; the field starts null on every thread, and
		/// that null is what triggers creation in SyncCrossLog.
		/// </summary>
		[ThreadStatic]
		private static ICKSyncCrossLog _syncCrossLog;

		private CrossLogCommands()
		{
		}

		private static ICKSyncCrossLog SyncCrossLog
		{
			get
			{
				if (_syncCrossLog == null)
				{
					// The factory is needed only to obtain the service. It is released in the
					// finally block whether or not GetService succeeds, while the returned service
					// object stays cached.
					PrimaryInterOp.Cross3Krc.KrcServiceFactory factory = null;

					try
					{
						factory = (PrimaryInterOp.Cross3Krc.KrcServiceFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
						_syncCrossLog = (ICKSyncCrossLog)factory.GetService("WBC_KrcLib.SyncCrossLog", "CrossLogCommands");
					}
					catch (System.Runtime.InteropServices.COMException exception)
					{
						// When no service object was assigned, the original COMException is
						// rethrown unchanged.
						if(_syncCrossLog != null)
							throw ComError.Handling(_syncCrossLog as IKSyncError, exception);
						throw;
					}
					finally
					{
						if (factory != null)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject(factory);
						}
					}
				}

				return _syncCrossLog;
			}
		}

		public static void ClearCrossLog()
		{
			try
			{
				CrossLogCommands.SyncCrossLog.ClearCrossLog();
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(CrossLogCommands.SyncCrossLog as IKSyncError, exception);
			}
		}

		public static void SaveCrossLog(string fileName)
		{
			try
			{
				CrossLogCommands.SyncCrossLog.SaveCrossLog(fileName);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(CrossLogCommands.SyncCrossLog as IKSyncError, exception);
			}
		}

		public static void SetLogOption(bool logOn)
		{
			try
			{
				CrossLogCommands.SyncCrossLog.SetLogOption(logOn);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(CrossLogCommands.SyncCrossLog as IKSyncError, exception);
			}
		}

		/// <summary>
		/// A ShowLogType value outside the three listed cases makes no call at all.
		/// </summary>
		public static void ShowLog(ShowLogType type)
		{
			try
			{
				switch (type)
				{
					case ShowLogType.Maximized:
						CrossLogCommands.SyncCrossLog.ShowMaximized();
						break;
					case ShowLogType.Minimized:
						CrossLogCommands.SyncCrossLog.ShowMaximized();
						break;
					case ShowLogType.Normal:
						CrossLogCommands.SyncCrossLog.ShowMaximized();
						break;
				}
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(CrossLogCommands.SyncCrossLog as IKSyncError, exception);
			}
		}
	}
}
