/*
 * Reads the fast-startup settings from one subslot's value table. The row index is 1 when the
 * device access point supports shared device and 0 otherwise. Columns 0 to 3 of that row hold the
 * used flag, the delay, the interval enumeration and the retry count. HelloMode is 2 when fast
 * startup is used and 0 otherwise.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
    using BelneVel.Dtms.Common.UserInterface;
    using BelneVel.Dtms.Profinet.Interfaces;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

    internal class FastStartupParameters : IFastStartupParameters
    {
        internal FastStartupParameters(IDeviceAccessPointItem dap, SlotDescription subslot)
        {
            var sharedDeviceSupported = dap.SharedDeviceSupported ? 1 : 0;

            this.UsedFsu = (bool)subslot.Values[sharedDeviceSupported][0];
            this.Interval = ((EnumerationValue)subslot.Values[sharedDeviceSupported][2]).Value;
            this.Retries = (byte)subslot.Values[sharedDeviceSupported][3];
            this.Delay = (uint)subslot.Values[sharedDeviceSupported][1];
            this.HelloMode = this.UsedFsu ? 2 : 0;
        }

        public uint Delay { get; }

        public int HelloMode { get; }

        public int Interval { get; }

        public int Retries { get; }

        internal bool UsedFsu { get; }
    }
}
