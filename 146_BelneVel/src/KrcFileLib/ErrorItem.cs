/*
 * An error entry laid out sequentially with ANSI strings, so its field order and string format
 * stay fixed for interop marshaling.
 */
using System.Runtime.InteropServices;

namespace BelneVel.KrcFileLib
{
    // ReSharper disable once InconsistentNaming    
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ErrorItem
    {
        public int Column;
        public int ErrorNumber;
        public string KrlModule;
        public int Line;
        public string Parameter;
    }
}
