namespace BelneVel.Vrp.Base
{
    //
    // https://msdn.microsoft.com/en-us/library/windows/desktop/aa363480(v=vs.85).aspx
    //
    // https://msdn.microsoft.com/en-us/library/windows/desktop/hh447147(v=vs.85).aspx#wm_devicechange
    //
    public static class WindowsMessages
    {
        // https://msdn.microsoft.com/en-us/library/windows/desktop/aa363480(v=vs.85).aspx
        public const int WM_DEVICECHANGE = 0x0219;

        // System detected a new device.
        // https://msdn.microsoft.com/de-de/library/windows/desktop/aa363249(v=vs.85).aspx
        public const int DBT_DEVICEARRIVAL = 0x8000;

        // A previously detected device has been removed.
        // https://msdn.microsoft.com/de-de/library/windows/desktop/aa363249(v=vs.85).aspx
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        // Request for permission to remove a device. This message is sent to all applications. Any application can deny this request and cancel the removal.
        // https://msdn.microsoft.com/de-de/library/windows/desktop/aa363249(v=vs.85).aspx
        public const int DBT_DEVICEQUERYREMOVE = 0x8001;

        // A device is about to be removed. This cannot be denied.
        // https://msdn.microsoft.com/de-de/library/windows/desktop/aa363249(v=vs.85).aspx
        public const int DBT_DEVICEREMOVEPENDING = 0x8003;

        // A device has been added to or removed from the system.
        // https://msdn.microsoft.com/de-de/library/windows/desktop/aa363249(v=vs.85).aspx
        public const int DBT_DEVNODES_CHANGED = 0x0007;
    }
}
