/*
 * Models one controller record element for XML serialization: timing, framing and length values
 * become attributes, and a header, a multicast MAC address and API parameters become child
 * elements. Most members store whatever they are given, but two do more. ReductionRatio accepts
 * only powers of two from 1 to 16384. RelativeOffset converts between an int field and a string
 * attribute that uses BEST_EFFORT for any value not above zero.
 */
using BelneVel.Atoms;
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// UInt16 is not a CLS-compliant type, so the public UInt16 properties require this attribute.
    /// </summary>
    [CLSCompliant(false)]
    public class ControllerRecord
    {
        [XmlAttribute("BlVers")]
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlAttribute("CRID")]
        public int CrId
        {
            get { return crId; }
            set { crId = value; }
        }

        [XmlAttribute("RTCls")]
        public RealTimeControllerInterface RealTimeControllerInterface
        {
            get { return realTimeControllerInterface; }
            set { realTimeControllerInterface = value; }
        }

        [XmlAttribute("MdRedn")]
        public Boolean MdRedn
        {
            get { return mdRedn; }
            set { mdRedn = value; }
        }

        [XmlAttribute("CRTyp")]
        public ControllerRecordDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        [XmlAttribute("DatLn")]
        public UInt16 DataLength
        {
            get { return dataLength; }
            set { dataLength = value; }
        }

        [XmlAttribute("FrID")]
        public int FrId
        {
            get { return frId; }
            set { frId = value; }
        }

        [XmlAttribute("SndClc")]
        public Byte SendClockFactor
        {
            get { return sendClockFactor; }
            set { sendClockFactor = value; }
        }

        [XmlAttribute("RedRat")]
        public UInt16 ReductionRatio
        {
            get { return reductionRatio; }
            set
            {
                // For an unsigned value the lower test only catches 0; the upper test caps the
                // ratio at 16384, which is 2 to the 14th.
                if ((value <= 0) || (value > 16384))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // Shifts a copy right until its lowest bit is set, and only a power of two ends as
                // 1. For 8 the copy goes 4, 2, 1 and is accepted; for 12 it goes 6, 3 and is
                // rejected. The loop ends because the zero case was already thrown out.
                UInt16 f = value;
                while ((f & 1) == 0)
                {
                    f >>= 1;
                }
                if (f != 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                reductionRatio = value;
            }
        }

        [XmlAttribute("Phs")]
        public int Phs
        {
            get { return phs; }
            set { phs = value; }
        }

        [XmlAttribute("Seq")]
        public int Seq
        {
            get { return seq; }
            set { seq = value; }
        }

        [XmlAttribute("FrOffst")]
        public String RelativeOffset
        {
            get
            {
                // Zero, which is the field's starting value, and negatives both read back as
                // BEST_EFFORT. Setting "0" or "-5" therefore returns BEST_EFFORT, while "250"
                // returns "250".
                if (relativeOffset <= 0)
                {
                    return BestEffort;
                }
                // Invariant culture keeps the digits free of locale-specific formatting, matching
                // the parse in the setter.
                return relativeOffset.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // This is an ordinal, case-sensitive match, so any other spelling goes to
                // Int32.Parse and throws FormatException.
                if (value == BestEffort)
                {
                    // Stored as -1 so that the getter's not-above-zero test writes BEST_EFFORT
                    // back.
                    relativeOffset = -1;
                    return;
                }
                relativeOffset = Int32.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute("WtchD")]
        public UInt16 WatchdogTimer
        {
            get { return watchdogTimer; }
            set { watchdogTimer = value; }
        }

        [XmlAttribute("DatHld")]
        public UInt16 DataHoldTime
        {
            get { return dataHoldTime; }
            set { dataHoldTime = value; }
        }

        [XmlElement("CRHdr")]
        public ControllerRecordHeader Header
        {
            get { return header; }
            set { header = value; }
        }

        [XmlElement("MCAddr")]
        public MacAddress MulticastAddress
        {
            get { return multicastAddress; }
            set { multicastAddress = value; }
        }

        [XmlElement("RelAPICRs")]
        public ApiParameters ApiParameters
        {
            get { return apiParameters; }
            set { apiParameters = value; }
        }

        private ControllerRecordHeader header;
        private MacAddress multicastAddress;
        private ApiParameters apiParameters;
        private RealTimeControllerInterface realTimeControllerInterface;
        private ControllerRecordDirection direction;
        private int version;
        private UInt16 dataLength;
        private Byte sendClockFactor;
        private UInt16 reductionRatio;
        private int relativeOffset;
        private UInt16 watchdogTimer;
        private UInt16 dataHoldTime;
        private int frId;
        private int crId;
        private int phs;
        private Boolean mdRedn;
        private int seq;

        private const String BestEffort = "BEST_EFFORT";
    }
}
