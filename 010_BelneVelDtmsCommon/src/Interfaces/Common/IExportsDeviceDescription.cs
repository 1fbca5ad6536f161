namespace BelneVel.Dtms.Common.Interfaces.Common
{
    /// <summary>
    /// A DTM that hands out the device description files it holds.
    /// </summary>
    public interface IExportsDeviceDescription
    {
        int GetNumberOfFiles();

        bool GetFile(int number, out string name, out byte[] data);
    }
}
