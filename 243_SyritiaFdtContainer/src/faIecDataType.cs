namespace Syritia.Fdt.Container
{
    /// <summary>
    /// IEC data types of FDT 1.4 process channels.
    /// </summary>
    public enum faIecDataType
    {
        BOOL,
        BYTE,
        WORD,
        DWORD,
        LWORD,
        SINT,
        INT,
        DINT,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        REAL,
        LREAL,
        TIME,
        DATE,
        TIMEOFDAY,
        DATEANDTIME,
        STRING
    }
}
