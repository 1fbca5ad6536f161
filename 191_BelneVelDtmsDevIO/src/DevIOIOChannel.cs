/*
 * Describes one I/O channel's signal (its id, signal type, IEC data type, bit position, bit length
 * and calibration factor) and mirrors these values in the XML parameter object that the base class
 * reads through ChannelParameters. The properties have private setters, so code outside the class
 * sets them only through Initialize, which fills both the properties and the parameter object.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using System;
using System.Xml.Serialization;

namespace BelneVel.Dtms.DevIO
{
	public class DevIOIOChannel : IoChannelBase
	{
		private FDTDevIOChannelParameterRoot channelParameters;

		public uint BitLength { get; private set; }

		public uint BitPosition { get; private set; }

		public ulong CalibrationFactor { get; private set; }

		public iecDataType DataType { get; private set; }

		public string Id { get; private set; }

		public signalType SignalType { get; private set; }

		public override bool Visible
		{
			get { return true; }
		}

		public override bool IsSafe
		{
			get { return false; }
		}

		/// <summary>
		/// The setter casts, so a value of another type throws InvalidCastException and the
		/// separate properties keep their old values.
		/// </summary>
		protected override IXmlSerializable ChannelParameters
		{
			get { return this.channelParameters; }
			set { this.channelParameters = (FDTDevIOChannelParameterRoot)value; }
		}

		/// <summary>
		/// The version name is taken from DisplayName at the time of this call and the date from
		/// the current time, so DisplayName must be set beforehand to appear. Setting
		/// fdt_bitLengthSpecified to true makes XmlSerializer write the bit length.
		/// </summary>
		internal void Initialize(string vendor, string id, signalType signalType, iecDataType dataType, uint bitPosition, uint bitLength, ulong calibrationFactor)
		{
			this.Id = id;
			this.SignalType = signalType;
			this.DataType = dataType;
			this.BitPosition = bitPosition;
			this.BitLength = bitLength;
			this.CalibrationFactor = calibrationFactor;

			this.channelParameters = new FDTDevIOChannelParameterRoot()
			{
				FDTChannelType = new FDTChannelType()
				{
					fdt_VersionInformation = new VersionInformation()
					{
						name = this.DisplayName,
						vendor = vendor,
						date = DateTime.Now,
						descriptor = string.Empty
					}
				},
				FDTChannel = new FDTChannel()
				{
					fdt_id = id,
					fdt_signalType = signalType,
					fdt_bitLength = bitLength,
					fdt_bitLengthSpecified = true,
					bitPosition = bitPosition,
					iecDataType = dataType,
					frameApplicationTag = string.Empty,
					protectedByChannelAssignment = false,
					calibrationFactor = calibrationFactor
				}
			};
		}
	}
}
