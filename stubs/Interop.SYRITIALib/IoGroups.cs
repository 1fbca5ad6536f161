// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface IoGroups
    {
        int Count { get; }

        IoGroup Item(object index);

        IoGroup Create(string name, SyritiaIoGroupAccessType accessType, int length, string driverName, string driverParameter,
            string taskName, int startByte, string comment, SyritiaIoGroupDataType dataType, int segmentId, int reserved1, int reserved2, int reserved3);
    }
}
