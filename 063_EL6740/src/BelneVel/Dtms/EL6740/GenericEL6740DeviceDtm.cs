/*
 * Device DTM that accepts only one device type and turns the user-set Inputs and Outputs counts
 * into two CoE init commands on its user-defined bus. Changing either count, initializing
 * parameters, or moving from Offline to Online calls UpdateUserDefinedBus. That method replaces
 * the mailbox init commands, which carry a count and entry list built from the current values, and
 * then refreshes the FMMUs and sync managers. Writes to the counts happen inside the parameter
 * access wait/release pair. Bus updates run after that release.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EL6740.Resources;
using BelneVel.Dtms.EL6740.UserInterface;
using BelneVel.Dtms.EtherCat;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.EL6740
{
    /// <summary>
    ///   Device DTM class for the electronic component EL6740.
    /// </summary>
    [DeveloperUseOnly]
    [ComVisible(true)]
    [Guid("D98188E8-72F0-4a58-B57E-50CF2C0D99CA")]
    [Resources(typeof(EL6740DtmResources))]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL6xxx\.xml$", "EtherCAT Slave Information", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [FunctionReference(typeof(GenericEL6740DeviceDtmSettings))]
    [BusProtocol(BusProtocols.EtherCat)]
    public class GenericEL6740DeviceDtm :
    GenericEtherCatDeviceDtm
    {
        /// <summary>
        /// Accepted only together with manufacturer ID 2; see IsEL6740.
        /// </summary>
        static uint ProductCodeEL6740 = 0x1A543052;

        private uint inputs = 0;
        [DtmVariable]
        public uint Inputs
        {
            get { return inputs; }
            set
            {
                // Assigning the same value does nothing, so the bus is not rebuilt needlessly. On
                // a change the field is written between WaitForParameterAccess and
                // ReleaseParameterAccess(true). The bus is rebuilt only after access is released.
                if (inputs != value)
                {   
                    WaitForParameterAccess();
                    inputs = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        private uint outputs = 0;
        [DtmVariable]
        public uint Outputs
        {
            get { return outputs; }
            set
            {
                // Same pattern as Inputs: the field is written under parameter access, and the
                // 0x1600 data is rebuilt afterwards.
                if (outputs != value)
                {                    
                    WaitForParameterAccess();
                    outputs = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        public GenericEL6740DeviceDtm()
        {
            // Subscribes so that the bus data is regenerated when the DTM goes online.
            StateChanged += EL6740Dtm_StateChanged;
        }

        protected override bool AllowDevice(uint manufactuerId, uint productCode, uint revisionNumber)
        {
            // The revision number is ignored; any revision of the matching product is allowed.
            return IsEL6740(manufactuerId, productCode);
        }

        protected static bool IsEL6740(uint manufacturerId, uint productCode)
        {
            return manufacturerId == 2u && productCode == ProductCodeEL6740;
        }

        internal virtual bool UpdateUserDefinedBus()
        {     
            // With no user-defined bus there is nothing to update. The method still reports
            // success, so InitializeParameters does not fail.
            if(UserDefinedBus == null)
            {
                return true;
            }

            // Init commands are rebuilt first, then the FMMU and sync manager settings are
            // refreshed.
            UpdateCoEInitCmds();

            UserDefinedBus.UpdateFmmus();
            UserDefinedBus.UpdateSms();

            return true;
        }

        /// <summary>
        /// Tracks the state seen at the previous StateChanged event. It starts at the enum's
        /// default value.
        /// </summary>
        DtmStates oldState;

        void EL6740Dtm_StateChanged(object sender, System.EventArgs e)
        {
            // Only an Offline to Online transition triggers an update. oldState is stored on every
            // event, so repeated Online events do not update again.
            if (oldState == DtmStates.Offline && CurrentState == DtmStates.Online)
            {
                UpdateUserDefinedBus();
            }
            oldState = CurrentState;
        }

        protected override bool InitializeParameters(DeviceDescription description)
        {
            if (!base.InitializeParameters(description))
            {
                return false;
            }

            // The result is false only if base initialization fails, because UpdateUserDefinedBus
            // always returns true.
            return UpdateUserDefinedBus();
        }

        void UpdateCoEInitCmds()
        {
            List<CoEInitCmd> cmds = new List<CoEInitCmd>();

            // Index 1A00 Subindex 0
            cmds.Add(new CoEInitCmd()
            {
                Transition = new Transition[]
                {
                    new Transition()
                    {
                        // PS is the EtherCAT PreOp to SafeOp transition, so this command is sent
                        // during that step.
                        transitionType = transitionType.PS,
                    }
                },
                odIndex = 0x1A00,
                odSubIndex = 0,
                fixed_1 = true,// PDO cannot be changed!
                completeAccess = true,
                fdt_name = "download pdo 0x1A00 entries",
                fdt_binData = Get1A00Data()
            });

            // Index 1600 Subindex 0
            cmds.Add(new CoEInitCmd()
            {
                Transition = new Transition[]
                {
                    new Transition()
                    {
                        transitionType = transitionType.PS,
                    }
                },
                odIndex = 0x1600,
                odSubIndex = 0,
                fixed_1 = true,// PDO cannot be changed!
                completeAccess = true,
                fdt_name = "download pdo 0x1600 entries",
                fdt_binData = Get1600Data()
            });

            // Replaces the whole CoE init command array, dropping any commands that were there
            // before.
            UserDefinedBus.ecat_EtherCAT.Mailbox.CoE.CoEInitCmd = cmds.ToArray();

        }

        /// <summary>
        /// The data holds a two-byte count, low byte first, followed by four bytes per entry. For
        /// example, Inputs = 2 gives 02 00 08 01 00 60 08 02 00 60, which is 10 bytes.
        /// </summary>
        byte[] Get1A00Data()
        {
            // Reads the property once into a local that shadows the field of the same name. The
            // count and the loop therefore use the same value.
            uint inputs = Inputs;
            byte low = (byte)inputs;
            byte high = (byte)(inputs >> 8);
            using(MemoryStream stream = new MemoryStream())
            {
                stream.WriteBytes(new byte[]{low, high});
                // Entries are numbered from 1 up to the count. A count of 0 writes only the two
                // count bytes.
                for (uint i = 1; i <= inputs; i++)
                {
                    stream.WriteBytes(new byte[] { 0x08, (byte)i, (byte)(i >> 8), 0x60 });
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Same layout as Get1A00Data, but built from Outputs and with 0x70 as the last byte of
        /// each entry.
        /// </summary>
        byte[] Get1600Data()
        {
            uint outputs = Outputs;
            byte low = (byte)outputs;
            byte high = (byte)(outputs >> 8);
            using (MemoryStream stream = new MemoryStream())
            {
                stream.WriteBytes(new byte[] { low, high });
                for (uint i = 1; i <= outputs; i++)
                {
                    stream.WriteBytes(new byte[] { 0x08, (byte)i, (byte)(i >> 8), 0x70 });
                }
                return stream.ToArray();
            }
        }

        void DeleteChannels()
        {
            // Delete all channels that may exist from the original EL6740 declarations
            Channels.DeleteAllIoChannels();
        }
    }
}
