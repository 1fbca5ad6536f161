using System;
using System.Xml.Serialization;

using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema;

namespace BelneVel.Dtms.ProfibusCP5614
{
	/// <summary>
	/// The io channel of the profibus communication module.
	/// </summary>
	internal class ProfibusIOChannel : IoChannelBase
	{
		/// <summary>
		/// The parameters of the channel.
		/// </summary>
		private FDTProfibusChannelParameterRoot channelParameters;

		/// <summary>
		/// Specifies whether the channel is visible or not.
		/// <c>true</c> the channel is visible; otherwise <c>false</c>.
		/// </summary>
		private bool visible;

		/// <summary>
		/// Gets a value indicating whether the IO channel should be displayed or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if the channel is displayed; otherwise, <c>false</c>.
		/// </value>
		public override bool Visible
		{
			get
			{
				// Stays false until Initialize has run on this channel.
				return this.visible;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the IO channel is marked as safe or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if the channel is safe; otherwise, <c>false</c>.
		/// </value>
		public override bool IsSafe
		{
			get
			{
				// These channels are never marked safe.
				return false;
			}
		}

		/// <summary>
		/// Gets the channel parameters.
		/// </summary>
		protected override IXmlSerializable ChannelParameters
		{
			get
			{
				// forward the value.
				return this.channelParameters;
			}
			// The cast throws when the value is not an FDTProfibusChannelParameterRoot.
			set
			{
				// forward the value.
				this.channelParameters = (FDTProfibusChannelParameterRoot)value;
			}
		}
		
		/// <summary>
		/// Initializes the IO channel.
		/// </summary>
		/// <param name="id">The unique channel id.</param>
		/// <param name="signalType">Type of the signal.</param>
		/// <param name="bitPosition">The bit position.</param>
		internal void Initialize(
				string id,
				signalType signalType,
				uint bitPosition)
		{
			// create the channel parameters.
			this.channelParameters = new FDTProfibusChannelParameterRoot
			{
				FDTChannelType = new FDTChannelType
				{
					fdt_VersionInformation = new VersionInformation
					{
						name = this.DisplayName,
						vendor = "BelneVel GmbH",
						date = DateTime.Now,
						descriptor = string.Empty
					}
				},

				FDTChannel = new FDTChannel
				{
					fdt_tag = string.Empty,
					fdt_id = id,
					fdt_dataType = dataType.binary,
					fdt_signalType = signalType,
					protectedByChannelAssignment = false,
					frameApplicationTag = string.Empty,
					DpAddress = new DpAddress
					{
						bitLength = 8,
						bitPosition = bitPosition,
					}
				}
			};

			// settings.
			this.visible = true;
		}
	}
}
