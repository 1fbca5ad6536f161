using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.Pendev1
{
    /// <summary>
    /// Slave parameter list for a device that runs on the device stack; without UseDeviceStack it
    /// is written with no Param elements.
    /// </summary>
    [XmlRoot ("MONAConfig")]
    [CLSCompliant (false)]
    public class PendevRoot : IConfigurationDom
    {
        [XmlElement ("Param")]
        public Collection<SlaveParameter> Parameters { get; set; }

        public void Initialize (IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException ("context");
            }

            // The list is always replaced, so a second call starts fresh and an unused device
            // still gets an empty collection.
            this.Parameters = new Collection<SlaveParameter> ();

            // Throws InvalidCastException if target is not an IDtmProxy, and a null target fails
            // on the first call.
            IDtmProxy proxy = (IDtmProxy) target;
            if (proxy.UseDeviceStack ())
            {
                bool isVKRC = proxy.IsVKRC ();

                // The module parameters ModID0...ModID2 describe the IO connections of the device
                uint ios = proxy.NumberOfIOs ();
                uint safeIos = proxy.NumberOfSafeIOs ();

                // Always add a ModID0
                this.Parameters.Add (new SlaveParameter ("PN:ModID0", isVKRC ? 769 : 768));
                this.Parameters.Add (new SlaveParameter ("PN:SMID01", 1));

                // If there are safety IOs. Add ModID1. 
                if (safeIos != 0U)
                {
                    this.Parameters.Add (new SlaveParameter ("PN:ModID1", 143));
                    this.Parameters.Add (new SlaveParameter ("PN:SMID11", 1));
                }

                // If there are standard IOs. Add ModID2.
                if (ios != 0U)
                {
                    // Here ios is shifted left and multiplied by 8: with 64 IOs this gives (64 <<
                    // 1) * 8 = 1024.
                    this.Parameters.Add (new SlaveParameter ("PN:ModID2", (ios << 1) * 8U));
                    this.Parameters.Add (new SlaveParameter ("PN:SMID21", 1));
                }

                //SlaveParameter parameters InDataLength1n/OutDataLength1n are SlaveParamters of the Pendev for IO connections
                //Adding the in parameters

                // If there are safety IOs. Add the safety input length.
                if (safeIos != 0U)
                {
                    // Safety IOs always use a fixed 12 bytes in each direction, whatever
                    // NumberOfSafeIOs says.
                    this.Parameters.Add (new SlaveParameter ("PN:InDataLength11", 12));
                }

                // If there are standard IOs. Add the standard input length.
                if (ios != 0U)
                {
                    // Telegram length = ios/8
                    this.Parameters.Add (new SlaveParameter ("PN:InDataLength21", ios / 8U));
                }

                // If there are safety IOs. Add the safety output length.
                if (safeIos != 0U)
                {
                    this.Parameters.Add (new SlaveParameter ("PN:OutDataLength11", 12));
                }

                // If there are standard IOs. Add the standard output length.
                if (ios != 0U)
                {
                    // Telegram length = ios/8
                    this.Parameters.Add (new SlaveParameter ("PN:OutDataLength21", ios / 8U));
                }
            }
        }
    }

    [XmlRoot ("Param")]
    [CLSCompliant (false)]
    public class SlaveParameter
    {
        [XmlAttribute ("type")]
        public string Type { get; set; }
        [XmlAttribute ("value")]
        public uint Value { get; set; }

        public SlaveParameter () { }

        internal SlaveParameter (string type, uint value)
        {
            this.Type = type;
            this.Value = value;
        }

        /// <summary>
        /// The int is cast straight to uint, so a negative value wraps around to a large one.
        /// </summary>
        internal SlaveParameter (string type, int value)
        {
            this.Type = type;
            this.Value = (uint) value;
        }
    }
}
