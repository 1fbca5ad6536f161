// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface DataType
    {
        string Name { get; }

        SyritiaDataTypeKind DataTypeKind { get; }

        string ArrayElementType { get; }

        int Dimension { get; }

        int GetUpperBound(int dimension);

        int GetLowerBound(int dimension);
    }
}
