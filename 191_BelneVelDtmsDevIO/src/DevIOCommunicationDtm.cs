/*
 * Holds the Dev IO connection settings, a port defaulting to 55055 and an update interval
 * defaulting to 200, which DevIOCommunicationChannel.Connect passes to DevIOClient. Each setter
 * writes only a different value, between WaitForParameterAccess and ReleaseParameterAccess(true).
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.DevIO.Resources;
using BelneVel.Dtms.DevIO.UserInterface;
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.DevIO
{
	[ComVisible(true)]
	[Guid("B5BB6AFB-E30B-4C19-B866-4A3B4EAAAB22")]
	[DeveloperUseOnly]
	[SupportsDevice("Development IO")]
	[CommunicationChannel(typeof(DevIOCommunicationChannel), "Dev IO")]
	[Resources(typeof(DevIODtmResources))]
	[FunctionReference(typeof(DevIOCommunicationSettings))]
	public class DevIOCommunicationDtm : CommunicationDtmBase
	{
		private ushort port = 55055;
		/// <summary>
		/// Milliseconds the client's Update loop sleeps between polling rounds.
		/// </summary>
		private ushort updateInterval = 200;

		[DtmVariable]
		public ushort Port
		{
			get { return this.port; }
			set
			{
				if (this.port != value)
				{
					WaitForParameterAccess();
					this.port = value;
					ReleaseParameterAccess(true);
				}
			}
		}

		[DtmVariable]
		public ushort UpdateInterval
		{
			get { return this.updateInterval; }
			set
			{
				if (this.updateInterval != value)
				{
					WaitForParameterAccess();
					this.updateInterval = value;
					ReleaseParameterAccess(true);
				}
			}
		}

		/// <summary>
		/// With zero configuration files, the index-based getters below are not expected to be
		/// called, and they throw NotSupportedException.
		/// </summary>
		protected override int DetermineNumberOfConfigurationFiles()
		{
			return 0;
		}

		protected override byte[] GetContentOfConfigurationFile(int index)
		{
			throw new NotSupportedException();
		}

		protected override string GetNameOfConfigurationFile(int index)
		{
			throw new NotSupportedException();
		}
	}
}
