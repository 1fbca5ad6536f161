/*
 * Event data pairing a controller id with a last-modified time stamp; the constructor checks the
 * id before it sets anything.
 */
namespace LanviTix.SafetyConfiguration.Contracts.MachineData
{
	using System;

		/// <summary>
		/// Provides data for CollectionChanged and PropertyChanged event.
		/// </summary>
		public class MachineDataEventArgs
		{
			public MachineDataEventArgs(DateTime lastModifiedTimeStamp, string controllerId)
				{
				// A null or empty id throws ArgumentException, so no instance is built.
				if (string.IsNullOrEmpty(controllerId))
				{
					throw new ArgumentException("Invalid controller ID");
				}
					LastModifiedTimeStamp = lastModifiedTimeStamp;
					ControllerId = controllerId;
				}

			public DateTime LastModifiedTimeStamp { get; }
			public string ControllerId { get; }
		}
	}
