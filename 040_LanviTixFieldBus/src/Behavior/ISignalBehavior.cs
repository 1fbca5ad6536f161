/*
 * Contract for a behavior that holds Fdt and Krc signal name key/value pairs, a Krc direction, IO
 * start number, type name and option package name, with a change event and a method to clear the
 * mapping.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Behavior
{
    public interface ISignalBehavior : ICustomBehavior
    {
        event EventHandler TechPacketPropertyChanged;

        string FdtSignalNameKey { get; set; }

        string FdtSignalNameValue { get; set; }

        SignalMapDirection KrcDirection { get; set; }

        int KrcIoStartNumber { get; set; }

        string KrcSignalNameKey { get; set; }

        string KrcSignalNameValue { get; set; }

        string KrcSignalTypeName { get; set; }

        string OptionPackageName { get; set; }

        void ClearBehavior();
    }
}
