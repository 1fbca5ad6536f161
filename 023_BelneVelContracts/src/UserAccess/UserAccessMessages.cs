/*
 * Defines WCF message contracts for the user-access calls. Every value travels as a SOAP header,
 * and no contract has a body member. Every request carries a machine string and a user string, and
 * each result carries a single flag or state.
 */
using System.ServiceModel;
using BelneVel.Contracts.Spoc;

namespace BelneVel.Contracts.UserAccess
{
	[MessageContract]
	public class GetSpocStateInfoResult
	{
		/// <summary>
		/// This header lacks MustUnderstand, so a receiver that does not know it may ignore it
		/// instead of faulting.
		/// </summary>
		[MessageHeader]
		public SpocStateInfo State { get; set; }
	}

	[MessageContract]
	public class HasSpocRequest
	{
		/// <summary>
		/// With MustUnderstand = true, a receiver that cannot process this header rejects the whole
		/// message with a fault.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Machine { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public string User { get; set; }
	}

	[MessageContract]
	public class HasSpocResult
	{
		/// <summary>
		/// The reply flag is a MustUnderstand header, so the client must process it or the reply
		/// faults.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public bool HasSpoc { get; set; }
	}

	[MessageContract]
	public class OperateRequest
	{
		[MessageHeader(MustUnderstand = true)]
		public string Machine { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public double PercentageDone { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public string User { get; set; }
	}

	[MessageContract]
	public class PingResult
	{
		[MessageHeader]
		public bool State { get; set; }
	}

	[MessageContract]
	public class RequestSpocRequest
	{
		[MessageHeader(MustUnderstand = true)]
		public string User { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public string Machine { get; set; }
	}

	[MessageContract]
	public class RequestSpocResult
	{
		[MessageHeader(MustUnderstand = true)]
		public SpocRequestState State { get; set; }
	}

	[MessageContract]
	public class SpocStateNotification
	{
		[MessageHeader]
		public SpocStateInfo State { get; set; }
	}

	[MessageContract]
	public class StartRemoteOperatingRequest
	{
		[MessageHeader(MustUnderstand = true)]
		public string Machine { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public string User { get; set; }
	}

	[MessageContract]
	public class StopRemoteOperatingRequest
	{
		[MessageHeader(MustUnderstand = true)]
		public string Machine { get; set; }

		[MessageHeader(MustUnderstand = true)]
		public string User { get; set; }
	}
}
