using System;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid
{
    /// <summary> Class to read CSafetySys.tun. This class contains a CS TUNID root struct. </summary>
    public class CsTunidReader
    {
        /// <summary>
        /// Filled once in the constructor. The getters return those values and never reread the
        /// file.
        /// </summary>
        private readonly CsTunidRoot root;

        /// <summary> Reads the csafetysys.tun file and contains the CS TUNID root. </summary>
        public CsTunidReader (string pathToSafFile)
        {
            if (pathToSafFile == null)
            {
                throw new ArgumentNullException("pathToSafFile");
            }
            if (pathToSafFile.Length == 0)
            {
                throw new ArgumentException("The full qualified path 'pathToSafFile' to the binary file is empty.");
            }
            
            // The whole file is deserialized and the stream is closed before the constructor
            // returns.
            using (var stream = File.Open(pathToSafFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                root = BinarySerializerHelper.Deserialize<CsTunidRoot>(stream);
            }
        }

        public uint GetId()
        {
            return root.Id;
        }

        public uint GetCrc()
        {
            return root.Crc;
        }

        /// <summary>
        /// Returns Unid.Nodeid exactly as read.
        /// </summary>
        public uint GetIpAddress()
        {
            return root.Unid.Nodeid;
        }

        public uint GetTime()
        {
            return root.Unid.Snn.Time;
        }

        public ushort GetDate()
        {
            return root.Unid.Snn.Date;
        }
    }
}
