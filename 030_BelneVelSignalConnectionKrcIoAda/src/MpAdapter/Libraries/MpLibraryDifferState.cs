/*
 * Pairs an MpLibrary with an MpLibraryDifferType value; both are set once at construction and
 * cannot be changed from outside.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Libraries
{
    public class MpLibraryDifferState
    {
        public MpLibraryDifferState(MpLibraryDifferType type, MpLibrary library)
        {
            this.Type = type;
            this.Library = library;
        }

        public MpLibraryDifferType Type { get; private set; }
        public MpLibrary Library { get; private set; }
    }
}
