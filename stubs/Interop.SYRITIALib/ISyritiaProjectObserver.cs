// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface ISyritiaProjectObserver
    {
        void AfterProjectClose(string Name);

        void AfterProjectOpen(string Name);

        void BeforeProjectClose(string Name, ref bool Cancel);

        void BeforeProjectOpen(string Name, ref bool Cancel);
    }
}
