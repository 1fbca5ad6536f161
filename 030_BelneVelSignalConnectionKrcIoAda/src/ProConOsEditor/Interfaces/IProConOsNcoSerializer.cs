using System.IO;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces
{
    /// <summary>
    /// provide de- and serialization functionality
    /// </summary>
    public interface IProConOsNcoSerializer
    {
        /// <summary>
        /// read Proconos Nco data from stream
        /// </summary>
        /// <param name="stream">stream to read from</param>
        void ReadProConOsNcoXmlFromStream(Stream stream);

        /// <summary>
        /// Serializes the proconos XML to stream using constraints from controller file.
        /// </summary>
        /// <param name="fromStream">stream to read from.</param>
        /// <param name="toStream">stream to write to.</param>
        void WriteProConOsNcoXmlToStreamUsingFileFromController(Stream fromStream, Stream toStream);
    }
}
