/*
 * Builds the FSHelloBlock from the caller's fast-startup parameters. The constructor copies the
 * mode, delay, interval and retry count and fixes BlockLength at 20. Write emits the header and
 * two padding bytes, then four 4-byte big-endian values in the order mode, interval, retry and
 * delay. That order differs from the order the constructor assigns them in.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public sealed class FSHelloBlock : PnioBlockHeader, IRecordDataWrite
    {
        public FSHelloBlock(IFastStartupParameters fsuParameters) : base(PnioBlockType.FSHelloBlock)
        {
            BlockLength = 20;
            FSHelloMode = (FSHelloMode)fsuParameters.HelloMode;
            FSHelloDelay = fsuParameters.Delay;
            FSHelloInterval = (FSHelloInterval)fsuParameters.Interval;
            FSHelloRetry = (uint)fsuParameters.Retries;


        }

        public uint FSHelloDelay { get; }

        public FSHelloInterval FSHelloInterval { get; }

        public FSHelloMode FSHelloMode { get; }

        public uint FSHelloRetry { get; }

        public byte[] Write()
        {
            var result = new List<byte>(BlockLength);
            result.AddRange(WriteHeader());
            result.AddPadding(2);
            result.AddRange(((int) FSHelloMode).WriteToBigEndian());
            result.AddRange(((int) FSHelloInterval).WriteToBigEndian());
            // The unsigned retry and delay values are cast to int before encoding, so their bit
            // pattern is written as it is.
            result.AddRange(((int) FSHelloRetry).WriteToBigEndian());
            result.AddRange(((int) FSHelloDelay).WriteToBigEndian());
            return result.ToArray();
        }
    }
}
