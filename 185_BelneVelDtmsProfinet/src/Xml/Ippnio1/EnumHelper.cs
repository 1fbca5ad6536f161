/*
 * Turns enum values into the exact strings written into IPPNIO XML attributes. The element classes
 * call these extension methods while writing: ControllerRecord passes RtClass.ToXmlString() as its
 * RTCls attribute, and Station writes ExCRC.ToXmlString() as its ExCRC attribute. Each method is a
 * switch over the members it knows. Any other value, such as an integer cast to the enum, throws
 * instead of writing a guess, so the element being written is left open with its attributes only
 * partly written.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System;

    /// <summary>
    /// Converts values of the enum type to a string for writing.
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// Writes the ExCRC flag as a digit, with Include as "0" and Excclude as "1".
        /// IppnioHelper.WriteElement for IP addresses writes its ExCRC through
        /// WriteAttributeBoolAsByte(false), which gives 0, the same text Include produces here.
        /// </summary>
        public static string ToXmlString(this ExCRC value)
        {
            switch (value)
            {
                case ExCRC.Include:
                    return "0";
                case ExCRC.Excclude:
                    return "1";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this DeviceType value)
        {
            switch (value)
            {
                case DeviceType.Single:
                    return "IO_AR_SINGLE";
                case DeviceType.Shared:
                    return "IO_AR_SHARED";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only Primary has a string, so every other DevicePropertyState throws; a caller must hold
        /// Primary before writing.
        /// </summary>
        public static string ToXmlString(this DevicePropertyState value)
        {
            switch (value)
            {
                case DevicePropertyState.Primary:
                    return "PRIMARY";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this Allowed value)
        {
            switch (value)
            {
                case Allowed.NotAllowed:
                    return "NOT_ALLOWED";
                case Allowed.Allowed:
                    return "ALLOWED";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Follows the same one-member rule: CmInitiator is the only value that can be written.
        /// </summary>
        public static string ToXmlString(this ParameterServer value)
        {
            switch (value)
            {
                case ParameterServer.CmInitiator:
                    return "CM_INITIATOR";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// MinimumFastEthernet and FastEthernet are separate members with separate strings,
        /// "DR_AT_LEAST_100_MBIT" and "DR_100_MBIT", so choosing between them changes the written
        /// value.
        /// </summary>
        public static string ToXmlString(this DataRate value)
        {
            switch (value)
            {
                case DataRate.MinimumFastEthernet:
                    return "DR_AT_LEAST_100_MBIT";
                case DataRate.FastEthernet:
                    return "DR_100_MBIT";
                case DataRate.GigabitEthernet:
                    return "DR_1_GBIT";
                case DataRate.TenGigabitEthernet:
                    return "DR_10_GBIT";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this TransportProtocol value)
        {
            switch (value)
            {
                case TransportProtocol.SrtTransport:
                    return "SRT_TRANSPORT";
                case TransportProtocol.UdpTransport:
                    return "UDP_TRANSPORT";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Shares the YES and NO strings with IgnoreFailsafe below, but adds RECONNECT as a third
        /// accepted state.
        /// </summary>
        public static string ToXmlString(this LogConnectionState value)
        {
            switch (value)
            {
                case LogConnectionState.Yes:
                    return "YES";
                case LogConnectionState.No:
                    return "NO";
                case LogConnectionState.Reconnect:
                    return "RECONNECT";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this IgnoreFailsafe value)
        {
            switch (value)
            {
                case IgnoreFailsafe.Yes:
                    return "YES";
                case IgnoreFailsafe.No:
                    return "NO";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only BestEffort is accepted. Here the default branch throws a plain Exception rather
        /// than ArgumentException, so a handler that catches only ArgumentException does not catch
        /// an unmapped FrameOffset from ControllerRecord.WriteXml.
        /// </summary>
        public static string ToXmlString(this FrameOffset value)
        {
            switch (value)
            {
                case FrameOffset.BestEffort:
                    return "BEST_EFFORT";
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Supplies the RTCls attribute of CRPara. Three RTC classes and one UDP class are
        /// accepted, and the UDP member keeps the RT_CLASS1 prefix.
        /// </summary>
        public static string ToXmlString(this RealTimeClass value)
        {
            switch (value)
            {
                case RealTimeClass.RtClass1Rtc:
                    return "RT_CLASS1_RTC";
                case RealTimeClass.RtClass2Rtc:
                    return "RT_CLASS2_RTC";
                case RealTimeClass.RtClass3Rtc:
                    return "RT_CLASS3_RTC";
                case RealTimeClass.RtClass1Udp:
                    return "RT_CLASS1_UDP";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Supplies the CRTyp attribute of CRPara, which takes one of two directions.
        /// </summary>
        public static string ToXmlString(this ControllerRecordDirection value)
        {
            switch (value)
            {
                case ControllerRecordDirection.Inputs:
                    return "INPUT_CR";
                case ControllerRecordDirection.Outputs:
                    return "OUTPUT_CR";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Supplies the VLID attribute of CRHdr. NoVlanId is the only accepted value, so
        /// ControllerRecordHeader.WriteXml throws for any other VLanId.
        /// </summary>
        public static string ToXmlString(this VLanId value)
        {
            switch (value)
            {
                case VLanId.NoVlanId:
                    return "NO_VLANID";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Supplies the CRPrio attribute of CRHdr, again with a single accepted member.
        /// </summary>
        public static string ToXmlString(this CRPriority value)
        {
            switch (value)
            {
                case CRPriority.IoCrPriority:
                    return "IOCR_PRIORITY";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// NeitherInputNorOutput is a valid value written as NO_IO, not an error case.
        /// </summary>
        public static string ToXmlString(this SubmoduleType value)
        {
            switch (value)
            {
                case SubmoduleType.NeitherInputNorOutput:
                    return "NO_IO";
                case SubmoduleType.Input:
                    return "INPUT";
                case SubmoduleType.Output:
                    return "OUTPUT";
                case SubmoduleType.IO:
                    return "IO";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Invalid is a real member with its own string, so it is written like the other two; only
        /// values outside the three members throw.
        /// </summary>
        public static string ToXmlString(this SharedInputType value)
        {
            switch (value)
            {
                case SharedInputType.Invalid:
                    return "INVALID";
                case SharedInputType.NoSharedInput:
                    return "NO_SHARED_INPUT";
                case SharedInputType.SharedInput:
                    return "SHARED_INPUT";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this Interpretation value)
        {
            switch (value)
            {
                case Interpretation.Data:
                    return "DATA";
                case Interpretation.IoPs:
                    return "IOPS";
                case Interpretation.IoCs:
                    return "IOCS";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Adds a DATA_ prefix, so Input becomes DATA_INPUT, unlike SubmoduleType, where Input is
        /// written as plain INPUT.
        /// </summary>
        public static string ToXmlString(this DataDescription value)
        {
            switch (value)
            {
                case DataDescription.Input:
                    return "DATA_INPUT";
                case DataDescription.Output:
                    return "DATA_OUTPUT";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToXmlString(this Substitutionmode value)
        {
            switch (value)
            {
                case Substitutionmode.NullValue:
                    return "NULL_VALUE";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// The two members map to strings that differ only in their first word, DATA or UDP.
        /// </summary>
        public static string ToXmlString(this AlarmParameterType value)
        {
            switch (value)
            {
                case AlarmParameterType.DataRtaPdu:
                    return "DATA_RTA_PDU";
                case AlarmParameterType.UdpRtaPdu:
                    return "UDP_RTA_PDU";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Low and User are the only priorities, and each gets a _PRIORITY suffix; for example,
        /// User becomes USER_PRIORITY.
        /// </summary>
        public static string ToXmlString(this AlarmPriority value)
        {
            switch (value)
            {
                case AlarmPriority.Low:
                    return "LOW_PRIORITY";
                case AlarmPriority.User:
                    return "USER_PRIORITY";
                default:
                    throw new ArgumentException();
            }
        }
    }
}
