using Google.Protobuf;
using Landalia.MachineConfig.Model;

namespace Landalia.Projector
{
    /// <summary>
    /// Reads a model message from a file, JSON or binary Protobuf as the file holds.
    /// </summary>
    internal static class CellFileExtensions
    {
        public static T FromFile<T>(this MessageParser<T> parser, string filePath)
            where T : IMessage<T>
        {
            return parser.ParseFromFile(filePath);
        }
    }
}
