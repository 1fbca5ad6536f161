/*
 * Serializes a protobuf message to JSON with the library's default formatter and writes it to
 * jsonFilePath, creating or overwriting the file. A path that names an existing directory is
 * rejected before any file is opened.
 */
using System.IO;

using Google.Protobuf;

namespace Landalia.Projector.CatalogExport
{
    public static class JsonExporter
    {
        public static void SaveAsJson(string jsonFilePath, IMessage machineList)
        {
            if (Directory.Exists(jsonFilePath))
            {
                throw new System.InvalidOperationException("The jsonFilePath path can not point to a directory.");
            }

            var jsonFileStream = new FileStream(jsonFilePath, FileMode.Create);
            using (var writer = new StreamWriter(jsonFileStream))
            {
                var jsonString = Google.Protobuf.JsonFormatter.Default.Format(machineList);
                writer.Write(jsonString);
            }
        }
    }
}
