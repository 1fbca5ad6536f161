// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>The ENI engine of an application instance: its file access.</summary>
    public class EcEniEngineCore
    {
        internal EcEniEngineCore(EcDefaultFileIo fileIo)
        {
            this.FileIo = fileIo;
        }

        /// <summary>The file access (ESI folder, cache).</summary>
        public EcDefaultFileIo FileIo { get; }
    }
}
