/*
 * Holds WCF binding settings for a proxy: the open, close, send, receive and inactivity timeouts,
 * the transfer mode and the reliable-session flag. Default gives 10-second open and close
 * timeouts, 10-minute send, receive and inactivity timeouts, buffered transfer and reliable
 * sessions enabled.
 */
using System;
using System.ServiceModel;

namespace BelneVel.OnlineServicesFacade
{
	public class ProxySettings
	{
		#region Public properties

		public TimeSpan OpenTimeout
		{
			get;
			set;
		}

		public TimeSpan ReceiveTimeout
		{
			get;
			set;
		}

		public bool ReliableSessionEnabled
		{
			get;
			set;
		}

		public TimeSpan SendTimeout
		{
			get;
			set;
		}

		public TimeSpan CloseTimeout
		{
			get;
			set;
		}

		public TransferMode TransferMode
		{
			get;
			set;
		}

		public TimeSpan InactivityTimeout
		{
			get;
			set;
		}

		#endregion

		#region Public methods

		public static ProxySettings Default()
		{
			return new ProxySettings
			{
				OpenTimeout = TimeSpan.FromSeconds(10),
				CloseTimeout = TimeSpan.FromSeconds(10),
				SendTimeout = TimeSpan.FromMinutes(10),
				ReceiveTimeout = TimeSpan.FromMinutes(10),
				InactivityTimeout = TimeSpan.FromMinutes(10),
				TransferMode = TransferMode.Buffered,
				ReliableSessionEnabled = true
			};
		}


		/// <summary>
		/// Starts from Default, so the timeouts match, then switches to streamed transfer with
		/// reliable sessions off. Each call returns a new instance that callers may change freely.
		/// </summary>
		public static ProxySettings ForStreaming()
		{
			var result = Default();
			result.ReliableSessionEnabled = false;
			result.TransferMode = TransferMode.Streamed;
			return result;
		}

		#endregion
	}
}
