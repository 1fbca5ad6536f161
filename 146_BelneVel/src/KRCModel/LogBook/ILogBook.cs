/*
 * Declares the logbook contract. Entries are built with CreateLog and stored with Add, and a
 * MaxEntries setting sits alongside. Entries are then read back, exported or printed through a
 * LogFilters mask, and ILogEnumerator extends IEnumerator with MovePrevious so a walk can also go
 * backwards.
 */
using System;
using System.Collections;

namespace BelneVel.KRCModel.LogBook
{
    public enum ExportFormats
    {
        Unknown = 0,
        ASCII,
        Excel,
        Word,
        XML,
    }

    public interface ILogBook
    {
        int MaxEntries { get; set; }

        void Add(LogData log);
        LogData CreateLog(LogData.LogClasses logClass, LogData.LogTypes logType, string source, uint messageNo,
            string dBModuleName, string dBKey, string dBShortKey, string[] parameters, bool[] dbParameters,
            string optional, string instance, DateTime time);

        LogData CreateLog(LogData.LogClasses logClass, LogData.LogTypes logType, string source, uint messageNo,
            string dBModuleName, string dBKey, params string[] parameters);

        void Export(string fileName, ExportFormats exportFormat, LogFilters filter);

        ILogEnumerator GetLogEnumerator(LogFilters filter);

        void Print(LogFilters filter);
    }

    public interface ILogEnumerator : IEnumerator
    {
        LogData CurrentLog { get; }

        bool MovePrevious();
    }

    /// <summary>
    /// Class bits sit in the low byte and type bits start at 0x0100, so a filter can combine both
    /// groups; for example, ErrorClass | BootType is 0x0104.
    /// </summary>
    [Flags]
    public enum LogFilters
    {
        InfoClass = 0x0001,
        WarningClass = 0x0002,
        ErrorClass = 0x0004,
        AllClasses = InfoClass | WarningClass | ErrorClass,

        BootType = 0x0100,
        UserActionType = 0x0200,
        SystemType = 0x0400,
        ProcessType = 0x0800,
        InstallationType = 0x1000,
        AllTypes = BootType | UserActionType | SystemType | ProcessType | InstallationType,

        /// <summary>
        /// All sets every class and type bit: AllClasses is 0x0007 and AllTypes is 0x1F00, so All
        /// is 0x1F07.
        /// </summary>
        All = AllClasses | AllTypes,
    };
}
