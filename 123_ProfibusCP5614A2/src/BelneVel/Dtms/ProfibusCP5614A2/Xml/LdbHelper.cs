using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Profibus;
using BelneVel.Dtms.Common.Xml.Ldb;

namespace BelneVel.Dtms.ProfibusCP5614A2.Xml
{
    /// <summary>
    /// Writes the master's database (master.ldb) of the CP 5614 A2 from the settings of its communication DTM and the
    /// slaves attached to it, with the blocks of <see cref="LdbFile"/>: system block (bus parameters), DP block (one
    /// slave block per slave) and end block. Each length field is the byte count of what the block holds.
    /// </summary>
    internal static class LdbHelper
    {
        #region Constants

        private const byte SystemBlockId = 0x79;
        private const byte DpBlockId = 0x80;
        private const byte EndBlockId = 0xff;
        private const byte HighestStationAddress = 126;
        private const int SlaveNameLength = 24;
        private const int GsdFileNameLength = 14;
        private const byte SlaveActive = 0x80;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the content of master.ldb for the given master.
        /// </summary>
        /// <param name="dtm">The master's communication DTM.</param>
        /// <returns>The database as the driver reads it.</returns>
        internal static byte[] LdbToByteArray(ProfibusCommunicationDtm dtm)
        {
            if (dtm == null)
            {
                throw new ArgumentNullException("dtm");
            }
            // Slaves in address order, as the master polls them.
            List<ProfibusDeviceSetting> slaves = dtm.DeviceSettings.Values.OrderBy(s => s.DeviceId).ToList();
            var ldbFile = new LdbFile
            {
                SystemBlock = CreateSystemBlock(dtm, slaves.Count),
                DPBlock = CreateDpBlock(dtm, slaves),
                EndBlock = new EndBlock { BlockId = EndBlockId, BlockLength = 0, DataBlock = new byte[0] },
            };
            return BinarySerializerHelper.Serialize(ldbFile);
        }

        private static SystemBlock CreateSystemBlock(ProfibusCommunicationDtm dtm, int slaveCount)
        {
            var baudRate = (BaudRate)dtm.Baudrate;
            if (!Enum.IsDefined(typeof(BaudRate), baudRate))
            {
                throw new InvalidOperationException(string.Format("The baud rate {0} is no PROFIBUS baud rate.", dtm.Baudrate));
            }
            var header = new SystemBlockBusparameterHeaderBlock
            {
                ParameterBlockNumber = 1,
                ParameterBlockVersion = 1,
                MaxMaster = 1,
                BusparameterCalculation = BusparameterCalculation.Dp,
                SubnetProfile = (byte)BusparameterCalculation.Dp,
                SlaveCount = (byte)slaveCount,
            };
            header.ParameterBlockLength = (ushort)Length(header);
            var busParameters = CreateBusParameters(baudRate, dtm.DeviceId, slaveCount);
            var block = new SystemBlockBlock { ParameterBlockNumber = 3, ParameterBlockVersion = 1, ParameterBlockLength = 4 };
            // The DP profile runs without equidistant bus cycles: the block is its five-byte header alone.
            var equidistance = new EquidistanceBlock { BlockId = 4, ProfileFeatures = 0, BlockLength = 5 };
            return new SystemBlock
            {
                BlockId = SystemBlockId,
                BlockLength = (uint)(Length(header) + Length(busParameters) + Length(block) + Length(equidistance)),
                BusparameterHeaderBlock = header,
                BusparameterBlock = busParameters,
                Block = block,
                EquidistanceBlock = equidistance,
            };
        }

        /// <summary>
        /// The bus parameters of the DP profile for the baud rate (slot time, station delays, setup and quiet time
        /// in bit times); the target rotation time gives each station one poll of a slot time and the longest
        /// station delay.
        /// </summary>
        private static SystemBlockBusparameterBlock CreateBusParameters(BaudRate baudRate, byte masterAddress, int slaveCount)
        {
            ushort tsl, maxTsdr, tset, tqui;
            switch (baudRate)
            {
                case BaudRate.BaudRate45k45Bd:
                    tsl = 640; maxTsdr = 400; tset = 95; tqui = 0;
                    break;
                case BaudRate.BaudRate500kBd:
                    tsl = 200; maxTsdr = 100; tset = 1; tqui = 0;
                    break;
                case BaudRate.BaudRate1M5Bd:
                    tsl = 300; maxTsdr = 150; tset = 1; tqui = 0;
                    break;
                case BaudRate.BaudRate3MBd:
                    tsl = 400; maxTsdr = 250; tset = 4; tqui = 3;
                    break;
                case BaudRate.BaudRate6MBd:
                    tsl = 600; maxTsdr = 450; tset = 8; tqui = 6;
                    break;
                case BaudRate.BaudRate12MBd:
                    tsl = 1000; maxTsdr = 800; tset = 16; tqui = 9;
                    break;
                default:
                    tsl = 100; maxTsdr = 60; tset = 1; tqui = 0;
                    break;
            }
            var busParameters = new SystemBlockBusparameterBlock
            {
                ParameterBlockNumber = 2,
                ParameterBlockVersion = 1,
                Hsa = HighestStationAddress,
                MasterAddr = masterAddress,
                BaudRate = baudRate,
                RetryConter = 1,
                Tsl = tsl,
                Tqui = tqui,
                Tset = tset,
                MinTsdr = 11,
                MaxTsdr = maxTsdr,
                Ttr = (uint)((slaveCount + 1) * (tsl + maxTsdr)),
                GapFactor = 10,
            };
            busParameters.ParameterBlockLength = (ushort)Length(busParameters);
            return busParameters;
        }

        private static DPBlock CreateDpBlock(ProfibusCommunicationDtm dtm, List<ProfibusDeviceSetting> slaves)
        {
            var parameterBlock = new DPBlockParameterBlock
            {
                ParameterBlockNumber = 1,
                ParameterBlockVersion = 1,
                // The master waits for its slaves before it goes to operate when it is told so.
                CtrlPollToResetStateLst = (byte)(dtm.WaitForSlaves ? 1 : 0),
                // The slaves' watchdog (data control time) in milliseconds.
                DataControlTime = (ushort)dtm.WatchdogTimeMs,
                MasterPollTimeout = (ushort)Math.Max(0, dtm.SlaveStateTimeout),
                GSDFileName = Pad(string.Empty, GsdFileNameLength),
                // Bit 1 of the global control: the outputs are cleared when a slave fails.
                CyclGlobCtrlIdent = (byte)(dtm.OnErrorClearOut ? 0x02 : 0x00),
                NormSlaveCount = (ushort)slaves.Count,
            };
            parameterBlock.ParameterBlockLength = (ushort)Length(parameterBlock);
            List<DPSlaveBlock> slaveBlocks = slaves.Select(CreateSlaveBlock).ToList();
            return new DPBlock
            {
                BlockId = DpBlockId,
                BlockLength = (uint)(Length(parameterBlock) + slaveBlocks.Sum(b => Length(b))),
                ParameterBlock = parameterBlock,
                DpSlaveBlocks = slaveBlocks,
            };
        }

        private static DPSlaveBlock CreateSlaveBlock(ProfibusDeviceSetting slave)
        {
            if (slave.DeviceId < 1 || slave.DeviceId > HighestStationAddress - 1)
            {
                throw new InvalidOperationException(string.Format("The slave address {0} is no PROFIBUS address.", slave.DeviceId));
            }
            var header = new SlvHeader
            {
                SlaveAddress = (byte)slave.DeviceId,
                SlaveName = Pad(slave.DeviceName ?? string.Empty, SlaveNameLength),
                GSDFilename = Pad(string.Empty, GsdFileNameLength),
                SlaveControl = (byte)(slave.IsActive ? SlaveActive : 0),
                SubscriberInfoBlock = new SubscriberInfoBlock { BlockLength = 5 },
                V1InfoBlock = new V1InfoBlock { BlockLength = 5 },
            };
            header.SlaveHeaderLength = (ushort)Length(header);
            var block = new DPSlaveBlock
            {
                ParameterBlockNumber = 2,
                ParameterBlockVersion = 1,
                SlvHeader = header,
                // No parameter, module or configuration telegrams are configured here: each part is its length
                // field alone.
                PrmData = new PrmData { ParameterTelegramLength = 2, ParameterTelegram = new byte[0] },
                SlaveModuleList = new SlaveModuleList { SlaveModuleListLength = 5, ModuleEntries = new List<ModuleEntry>() },
                CfgData = new CfgData { ConfigDataLength = 2, ConfigTelegram = new byte[0] },
            };
            block.ParameterBlockLength = (ushort)Length(block);
            return block;
        }

        private static int Length(IBinaryWritable block)
        {
            return BinarySerializerHelper.Serialize(block).Length;
        }

        /// <summary>
        /// Names are fixed-width fields of one byte per character: cut to the width, or filled up with blanks; a
        /// character outside ASCII becomes '?'.
        /// </summary>
        private static string Pad(string text, int length)
        {
            string ascii = new string(text.Select(c => c < 0x80 ? c : '?').ToArray());
            return ascii.Length > length ? ascii.Substring(0, length) : ascii.PadRight(length);
        }

        #endregion
    }
}
