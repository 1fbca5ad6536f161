using System.Diagnostics.CodeAnalysis;

using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.ProfibusCP5614
{
	/// <summary>
	/// Represents the various extensions.
	/// </summary>
	internal static class Extensions
	{
		/// <summary>
		/// Creates the IO channels.
		/// </summary>
		/// <param name="dtm">The DTM.</param>
		/// <param name="hasIos">
		/// If set to <c>true</c> the channels for the IO's should be created otherwise not.
		/// </param>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1804:RemoveUnusedLocals",
			MessageId = "ProfibusIOChannel",
			Justification = "Compiler warning. Variable is required by design.")]
		internal static void CreateIoChannels(this IDtmBase dtm, bool hasIos)
		{
			// Existing IO channels are always removed first, so a false flag leaves the device
			// with no IO channels and repeated calls never duplicate them.
			dtm.Channels.DeleteAllIoChannels();

			// Notifications stay suspended while up to 488 channels are created, and are resumed
			// even when no channel is added.
			dtm.SuspendNotifications();

			if (hasIos)
			{
				// Inputs are created before outputs, so the 244 input channels precede the 244
				// output channels in the channel list.
				dtm.CreateIoChannels(signalType.input);
				dtm.CreateIoChannels(signalType.output);
			}

			dtm.ResumeNotifications();
		}

		/// <summary>
		/// Creates the IO channel.
		/// </summary>
		/// <param name="dtm">The DTM.</param>
		/// <param name="signalType">Type of the signal.</param>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1804:RemoveUnusedLocals",
			MessageId = "ProfibusIOChannel",
			Justification = "Compiler warning. Variable is required by design.")]
		private static void CreateIoChannels(this IDtmBase dtm, signalType signalType)
		{
			// Creates 244 channels, one per byte, numbered from 1 to 244 inclusive.
			for (var bytes = 1; bytes < 245; ++bytes)
			{
				// create the channel identifier.
				string id = string.Format(
					"{0:000} {1}",
					bytes,
					signalType == signalType.input ? "Input" : "Output");

				// The id is zero padded to three digits, for example "007 Input", so the ids sort
				// in byte order.
				var channel = (ProfibusIOChannel)dtm.Channels.CreateChannel(
					typeof(ProfibusIOChannel),
					id);
				// The bit position is the byte offset times eight, for example byte 1 gives bit 0
				// and byte 244 gives bit 1944.
				channel.Initialize(id, signalType, (uint)((bytes - 1) * 8));
			}
		}
	}
}
