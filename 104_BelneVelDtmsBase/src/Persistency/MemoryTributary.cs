using System.IO;

namespace BelneVel.Dtms.Base.Persistency
{
    /// <summary>
    /// The memory stream unzipped device description files are handed out in.
    /// </summary>
    public class MemoryTributary : MemoryStream
    {
        public MemoryTributary()
        {
        }

        public MemoryTributary(byte[] data)
            : base(data)
        {
        }
    }
}
