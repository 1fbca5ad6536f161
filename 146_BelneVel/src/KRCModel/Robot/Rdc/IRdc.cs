/*
 * Declares copy, backup, restore and delete operations between the Rdc and Hd. Each returns an
 * RdcErrMsgs code, where Success is 0 and every other value names an error. RdcFile selects one
 * file kind, with None as 0.
 */
namespace BelneVel.KRCModel.Robot.Rdc
{
    public enum RdcErrMsgs
    {
        Success = 0,
        ErrorHdFileNotFound,
        ErrorRdcFileNotFound,
        ErrorHdChecksum,
        ErrorRdcChecksum,
        ErrorHdFileWrite,
        ErrorRdcFileWrite,
        ErrorHdFileRead,
        ErrorRdcFileRead,
        ErrorInput,
        ErrorUnknown,
    }

    public enum RdcFile
    {
        None = 0,
        Pid,
        Mam,
        Cal,
    }

    public interface IRdc
    {
        string FullRdcExportPath { get; }
        string RdcExportPath { get; }
        RdcErrMsgs BackupRdcToHd();
        RdcErrMsgs CopyFileToHd(RdcFile file, string serialNumber);
        RdcErrMsgs CopyFileToHd(string fileName);
        RdcErrMsgs CopyFileToRdc(RdcFile file, string serialNumber);
        RdcErrMsgs DeleteRdcContent();
        bool IsFileOnHd(RdcFile file, string serialNumber);
        bool IsFileOnRdc(RdcFile file);
        RdcErrMsgs RestoreRdcFromHd();
    }
}
