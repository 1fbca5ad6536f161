/*
 * Event data that tells SignalsChanged handlers whether input or output signals changed.
 */
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System;

namespace BelneVel.Dtms.DevIO
{
	public class SignalsChangedEventHandlerArgs : EventArgs
	{
		public signalType SignalType { get; set; }
	}
}
